/*
 * Sets up an instantiated object in Awake: optionally dissolving its root, reparenting it or
 * adopting children, giving it a random Y rotation, scheduling its destruction and randomly
 * offsetting its position. Start then removes the object if its name contains destroyByName. All
 * of the behaviour comes from inspector flags.
 */
using System;
using UnityEngine;


/// <summary>
/// Utility class for waking objects up - used for level instantiation
/// </summary>
public class SetObjectStateOnStart : MonoBehaviour
{
    public GameObject useAsParent;                  //can be used to add to the hierachy        
    public GameObject[] useAsChild;                 //gameobjects to add beneath this
    public bool rotateRandomY;                      //flags to turn on rotation
    public float destroyAfter;                      //seconds until the object is destroyed, 0 keeps it
    public float floorOffset;
    public bool destroyRoot;                        //if we just need decorations, delete the parent enemy
    public string destroyByName;                    //may have additional meshes etc
    public bool breakDynBatching;
    public bool randomOffsetX;
    public float randomOffsetXMin;
    public float randomOffsetXMax;
    public bool randomOffsetY;
    public float randomOffsetYMin;
    public float randomOffsetYMax;
    public bool randomOffsetZ;
    public float randomOffsetZMin;
    public float randomOffsetZMax;

    //privates
    private Vector3 offsetPosition;

    //called on object instantiation, more or less
    void Awake()
    {        
        //remove an enemy's root, keeping only its children
        if (destroyRoot == true)
        {
            // Detaching first lets the children outlive the root, which Destroy would otherwise
            // take with it.
            transform.DetachChildren();
            // Destroy takes effect at the end of the frame, so the rest of Awake still runs on
            // this object.
            Destroy(gameObject);
        }

        //some gameobjects need to be parented to the hierachy
        if (useAsParent != null)
        {
            //we may want to merge this object into another objects hierachy
            gameObject.transform.parent = useAsParent.transform;                            
        }   

        //the object may want to take on child objects        
        if (useAsChild != null)
        {
            // Each listed object becomes a child of this one and moves with it from then on.
            foreach (GameObject childObj in useAsChild)
            {
                //just brutal add
                childObj.transform.parent = gameObject.transform;
            }
        }                
        
        //rotate the model to face a random we way
        if (rotateRandomY)
        {
            //quickly rotate the object on its y-axis by a random amount
            Quaternion rot = new Quaternion(0f, 0f, 0f, 0f);
            // Setting eulerAngles overwrites all four components, so the all-zero starting
            // quaternion does not matter; x and z tilt are kept.
            rot.eulerAngles = new Vector3(transform.localEulerAngles.x, 
                UnityEngine.Random.Range(0f, 360f), transform.localEulerAngles.z);
            transform.localRotation = rot;                        
        }

        //destroy objects after a while?
        if (destroyAfter != 0)
        {
            //self destruct after destroyAfter seconds
            Destroy(gameObject, destroyAfter);
        }

        if (breakDynBatching)
        {
        }

        // apply random position offets to the object        
        offsetPosition = transform.position;
        if (randomOffsetX == true)
        {
            // Each axis offset is drawn from the range between its Min and Max fields and is added
            // to the position read before any offset.
            offsetPosition.x = transform.position.x + UnityEngine.Random.Range(randomOffsetXMax, randomOffsetXMin);
        }
        if (randomOffsetY == true)
        {
            offsetPosition.y = transform.position.y + UnityEngine.Random.Range(randomOffsetYMax, randomOffsetYMin);
        }
        if (randomOffsetZ == true)
        {
            offsetPosition.z = transform.position.z + UnityEngine.Random.Range(randomOffsetZMax, randomOffsetZMin);
        }
        // The position is written back once after all three axes, so unflagged axes stay
        // unchanged.
        transform.position = offsetPosition;
    }

    void Start()
    {
        //destroy parts off the enemy whose name contains destroyByName
        if(destroyByName != String.Empty && gameObject.name.IndexOf(destroyByName) != -1)
        {
            // Matches any part of the name, so "Orc_Helmet" is removed when destroyByName is
            // "Helmet"; an empty destroyByName never matches.
            Destroy(gameObject);
        }
    }
}
