/*
 * Shifts this object's local position and scale by the configured offsets on request and restores
 * basePos on demand or, if enabled, when the component is disabled.
 */
using UnityEngine;

/// <summary>
/// General class to handle basic modification
/// - position offseting for things like troop mount position
/// </summary>
public class TransformAction : MonoBehaviour
{    
    public Vector3 positionOffset;
    public Vector3 scaleOffset;
    /// <summary>
    /// The stored local position that resetPosition and OnDisable restore; it is not captured
    /// automatically.
    /// </summary>
    public Vector3 basePos;
    public bool resetOnDisable;
    
    void Start()
    {
    }
    
    public  void setPosition(Vector3 Pos)
    {
    }
    
    public void resetPosition()
    {
        gameObject.transform.localPosition = basePos;
    }
    
    public void offsetPosition()
    {
        // The offset adds to the current position, so two calls move it twice; resetPosition
        // returns it to basePos.
        transform.localPosition = transform.localPosition + positionOffset;
    }
    
    public void offsetScale()
    {
        transform.localScale = transform.localScale + scaleOffset;
    }
    
    void OnDisable()
    {
        // Restores only the position; any scale offsets that were applied stay in place.
        if(resetOnDisable == true)
        {
            gameObject.transform.localPosition = basePos;
        }
    }
}
