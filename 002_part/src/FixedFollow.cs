/*
 * Copies the selected world-space axes of a source position onto a target every frame, in Update
 * or LateUpdate; unselected axes keep their own values.
 */
using UnityEngine;

public class FixedFollow : MonoBehaviour
{
    public Transform sourceTransform;
    public Transform targetTransform;
    public CustomDataType.tUpdate updateType;

    public bool followX;
    public bool followY;
    public bool followZ;

    void Start()
    {
        if (targetTransform == null)
        {
            // sourceTransform gets no such fallback and must be assigned in the inspector.
            targetTransform = transform;
        }
    }

    void Update()
    {
        if (updateType == CustomDataType.tUpdate.UPDATE)
        {
            updatePosition();
        }
    }

    void LateUpdate()
    {
        if (updateType == CustomDataType.tUpdate.LATEUPDATE)
        {
            updatePosition();
        }
    }

    void updatePosition()
    {
        if (followX)
        {
            // Each axis is written on its own, and later lines read the position just set, so any
            // mix of axes combines correctly.
            targetTransform.position = new Vector3(sourceTransform.position.x, targetTransform.position.y, targetTransform.position.z);
        }
        if (followY)
        {
            targetTransform.position = new Vector3(targetTransform.position.x, sourceTransform.position.y, targetTransform.position.z);
        }
        if (followZ)
        {
            targetTransform.position = new Vector3(targetTransform.position.x, targetTransform.position.y, sourceTransform.position.z);
        }
    }
}
