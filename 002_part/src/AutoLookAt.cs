/*
 * Turns a transform to face a target each frame, in Update or LateUpdate as chosen; Start falls
 * back to the main camera and to this object's own transform.
 */
using UnityEngine;

public class AutoLookAt : MonoBehaviour
{
    public Transform transformTarget;
    public Transform lookTarget;
    public CustomDataType.tUpdate updateType;

    Vector3 lookPos = new Vector3();

    void Start()
    {
        if (lookTarget == null)
        {
            lookTarget = Camera.main.transform;
        }

        if (transformTarget == null)
        {
            transformTarget = transform;
        }
    }

    void Update()
    {
        if (updateType == CustomDataType.tUpdate.UPDATE)
        {
            updateLookAt();
        }
    }

    void LateUpdate()
    {
        // LateUpdate runs after every Update, so the aim uses this frame's final positions.
        if (updateType == CustomDataType.tUpdate.LATEUPDATE)
        {
            updateLookAt();
        }
    }

    void updateLookAt()
    {
        lookPos = lookTarget.position;
        transformTarget.LookAt(lookPos);
    }
}
