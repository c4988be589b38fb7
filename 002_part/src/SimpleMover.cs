/*
 * Moves a transform at a constant speed along one of its own axes or a fixed vector, in world or
 * local space. Speed is copied from moveSpeed into a SaveFloat at Awake. Movement runs only while
 * activated, either from Update or, when translateOnUpdate is off, from external calls to
 * UpdatePosition.
 */
using UnityEngine;

public class SimpleMover : MonoBehaviour
{
    public Transform targetTransform;

    public bool autoStart;
    public float moveSpeed;
    public bool translateOnUpdate = true;

    public CustomDataType.tSpace transitionSpace;
    public CustomDataType.tDirection transitionType;
    public Vector3 direction;

    public SaveFloat speed = new SaveFloat();

    bool activated;

    void Awake()
    {
        // Later changes to moveSpeed have no effect; UpdatePosition uses this stored copy.
        speed.eValue = moveSpeed;

        if (autoStart)
        {
            activated = true;
        }
        if (targetTransform == null)
        {
            targetTransform = transform;
        }
    }

    void Update()
    {
        if (translateOnUpdate)
        {
            UpdatePosition();
        }
    }

    public void activate()
    {
        activated = true;
    }

    public void deactivate()
    {
        activated = false;
    }

    public void UpdatePosition()
    {
        if (activated)
        {
            // Stays zero for any direction value not listed, so nothing moves.
            Vector3 tmpDir = Vector3.zero;
            switch (transitionType)
            {
                case CustomDataType.tDirection.FORWARD:
                    tmpDir = targetTransform.forward;
                    break;
                case CustomDataType.tDirection.BACK:
                    tmpDir = -targetTransform.forward;
                    break;
                case CustomDataType.tDirection.LEFT:
                    tmpDir = -targetTransform.right;
                    break;
                case CustomDataType.tDirection.RIGHT:
                    tmpDir = targetTransform.right;
                    break;
                case CustomDataType.tDirection.UP:
                    tmpDir = targetTransform.up;
                    break;
                case CustomDataType.tDirection.DIRECTION:
                    // The vector is used unnormalized, so its length scales speed, e.g. (0,0,2) at
                    // speed 3 moves 6 units per second.
                    tmpDir = direction;
                    break;
            }
            switch (transitionSpace)
            {
                case CustomDataType.tSpace.GLOBAL:
                    targetTransform.position = targetTransform.position + (tmpDir * speed.eValue * Time.deltaTime);
                    break;
                case CustomDataType.tSpace.LOCAL:
                    // The world-space axis vectors from above are added to localPosition as they
                    // are.
                    targetTransform.localPosition = targetTransform.localPosition + (tmpDir * speed.eValue * Time.deltaTime);
                    break;
            }
        }
    }
}
