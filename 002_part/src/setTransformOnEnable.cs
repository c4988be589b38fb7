/*
 * Puts the object back at a fixed local position every time it is enabled.
 */
using UnityEngine;

public class setTransformOnEnable : MonoBehaviour
{
    public Vector3 position;

    void OnEnable()
    {
        gameObject.transform.localPosition = position;
    }
}
