/*
 * Copies the selected world-space axes of a source position onto a target each frame, like
 * FixedFollow, but picks Update or LateUpdate through its own nested enum.
 */
using UnityEngine;

public class FixedFollowLater : MonoBehaviour
{
    public Transform sourceTransform;
    public Transform targetTransform;

    public bool followX;
    public bool followY;
    public bool followZ;

    /// <summary>
    /// This is a local enum, so its values are not interchangeable with CustomDataType.tUpdate.
    /// </summary>
    public enum uType
    {
        UPDATE,
        LATEUPDATE
    }
    public uType updateType;

    void Start()
    {
        if (targetTransform == null)
        {
            // Only the target defaults to this object; sourceTransform must be assigned.
            targetTransform = transform;
        }
    }

    void Update()
    {
        if (updateType == uType.UPDATE)
        {
            updatePosition();
        }
    }

    void LateUpdate()
    {
        if (updateType == uType.LATEUPDATE)
        {
            updatePosition();
        }
    }

    void updatePosition()
    {
        if (followX)
        {
            // Later axis writes start from this updated position, so the selected axes accumulate.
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
