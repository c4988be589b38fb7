/*
 * Moves either this GameObject or every GameObject that carries a Renderer below it onto a given
 * layer. It can run automatically in Start or through the setRenderLayer overloads, which can also
 * change the target mode.
 */
using UnityEngine;

/// <summary>
/// assign a object to a rendering layer (such as invisible!)
/// </summary>
public class SetRenderLayer : MonoBehaviour 
{    
    [Space("Behaviour")]
    [SerializeField]
    private bool space0 = false;
    public enum behaviour
    {
        This,                       //this game object only
        MeshRendereInChildren       //any renderer in children will change  
    }
    /// <summary>
    /// Selects whether only this object or every renderer's object in the hierarchy is changed; the
    /// overloads that take a behaviour overwrite it permanently.
    /// </summary>
    public behaviour type;

    public bool onStart;

    [Space("LayerMask")]
    [SerializeField]
    private bool space1 = false;
    public int layer;
      
	// Use this for initialization
	void Start () 
    {
        if(onStart == true)
        {
            setRenderLayer();
        }
    }

    /// <summary>
    /// applies the layer set in the inspector
    /// </summary>
    public void setRenderLayer()
    {
        // layer is passed through LayerMask's implicit conversion and converted back to the same
        // integer inside setLayer.
        setLayer(layer);
    }

    /// <summary>
    /// Public call to trigger the layer change: version 1
    /// </summary>
    /// <param name="inputType"></param>
    public void setRenderLayer(behaviour inputType)
    {
        type = inputType;
        setLayer(layer);
    }

    /// <summary>
    /// version 2
    /// </summary>
    /// <param name="inputLayer"></param>
    public void setRenderLayer(LayerMask inputLayer)
    {
        // The mask's integer value is written directly as the layer index, so a value of 8 selects
        // layer 8, not the layer whose bit is set.
        setLayer(inputLayer);
    }
    
    //version 3
    public void setRenderLayer(LayerMask inputLayer, behaviour inputType)
    {
        type = inputType;
        setLayer(inputLayer);
    }


    /// <summary>
    /// Private function called by public versions
    /// </summary>
    /// <param name="setLayer"></param>
    private void setLayer(LayerMask setLayer)
    {
        //which type of layer change am I doing?
        //assume this should only alter the layer of this game object
        if (type == behaviour.This)
        {
            gameObject.layer = setLayer;
        }

        // GetComponentsInChildren also includes this object's own renderer, so this object changes
        // too if it has one; objects with no Renderer are skipped.
        if (type == behaviour.MeshRendereInChildren)
        {
            //fetch all children renderers 
            Renderer[] meshes =
                gameObject.GetComponentsInChildren<Renderer>();

            //update each transform in turn 
            foreach (Renderer mesh in meshes)
            {
                mesh.gameObject.layer = setLayer;
            }
        }
    }
}
