/*
 * Spins the object about an axis at a set speed every frame while activated, optionally only when
 * visible. Start can randomize the speed within a range and flip the sign of each flagged axis
 * component, and the public setters change speed and axis later.
 */
using UnityEngine;

public class autoRotation : MonoBehaviour
{
    public Vector3 rotationAxis;//the Vector on which the object is rotated
    public bool randomDirectionAxisX;
    public bool randomDirectionAxisY;
    public bool randomDirectionAxisZ;

    public float rotationSpeed;//speed of rotation
    public bool randomSpeed;
    public float randomSpeedMin;
    public float randomSpeedMax;


    //some flags
    public bool activated = true;
    public bool spinOnlyIfVisible = true;
    public Renderer renderObject;

    //optional rotation space
    public Space rotationSpace;

    void Start()
    {
        if (renderObject == null)
        {
            renderObject = renderer;
        }

        if (randomSpeed)
        {
            // The float range includes both ends.
            rotationSpeed = Random.Range(randomSpeedMin, randomSpeedMax);
        }

        if (randomDirectionAxisX)
        {
            // Integer Range(0, 2) returns 0 or 1, so each flagged axis flips with even odds.
            if (Random.Range(0, 2) == 0)
            {
                rotationAxis.x *= -1;
            }
        }
        if (randomDirectionAxisY)
        {
            if (Random.Range(0, 2) == 0)
            {
                rotationAxis.y *= -1;
            }
        }
        if (randomDirectionAxisZ)
        {
            if (Random.Range(0, 2) == 0)
            {
                rotationAxis.z *= -1;
            }
        }
    }

    void Update()
    {
        if (activated)
        {
            // With no renderer found, visibility cannot be tested, so it spins regardless.
            if (spinOnlyIfVisible && renderObject != null)
            {
                if (renderObject.isVisible)
                {
                    // Turns rotationSpeed degrees per second about rotationAxis in the chosen
                    // space.
                    transform.Rotate(rotationAxis, rotationSpeed * Time.deltaTime, rotationSpace);
                }
            }
            else
            {
                transform.Rotate(rotationAxis, rotationSpeed * Time.deltaTime, rotationSpace);
            }
        }
    }

    public void deactivate()
    {
        activated = false;
    }

    public void activate()
    {
        activated = true;
    }

    public void setSpeed(float speed)
    {
        rotationSpeed = speed;
    }

    public void setAxis(Vector3 axis)
    {
        // Replaces any axis that Start randomized.
        rotationAxis = axis;
    }
}
