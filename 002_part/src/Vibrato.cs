/*
 * Jitters an object's local position around its start point while activated, optionally only when
 * visible. Each cycle picks a new target by stepping from the last target by a random amount up to
 * positionAxis per axis, toward the start. The position then eases toward that target until
 * positionFrequency seconds pass and a new target is picked.
 */
using UnityEngine;

public class Vibrato : MonoBehaviour
{
    bool activated;
    public bool autoStart = true;

    public GameObject objectToVibrate;
    public bool onlyIfVisible;
    public Renderer renderObject;

    //position
    public bool enablePosition;
    public Vector3 positionAxis;
    public float positionFrequency;

    Vector3 startPosition;
    Vector3 nowPosition;
    Vector3 positionTarget;

    bool calculatePosition = true;

    float positionTimer;

    Vector3 moveDirection;

    void Start()
    {
        if (objectToVibrate == null)
        {
            objectToVibrate = gameObject;
        }

        if (renderObject == null)
        {
            renderObject = objectToVibrate.renderer;
        }

        if (autoStart)
        {
            activated = true;
        }

        startPosition = objectToVibrate.transform.localPosition;
        nowPosition = startPosition;
        positionTarget = startPosition;
    }

    public void deactivate()
    {
        activated = false;
    }

    public void activate()
    {
        activated = true;
    }

    public void doPositionCalculation()
    {
        // When the position is above the start the target steps down, otherwise up, pulling it
        // back toward startPosition; steps build on the previous target, not on the start.
        if (nowPosition.x > startPosition.x)
        {
            positionTarget.x -= Random.Range(0.0f, positionAxis.x);
        }
        else
        {
            positionTarget.x += Random.Range(0.0f, positionAxis.x);
        }


        if (nowPosition.y > startPosition.y)
        {
            positionTarget.y -= Random.Range(0.0f, positionAxis.y);
        }
        else
        {
            positionTarget.y += Random.Range(0.0f, positionAxis.y);
        }


        if (nowPosition.z > startPosition.z)
        {
            positionTarget.z -= Random.Range(0.0f, positionAxis.z);
        }
        else
        {
            positionTarget.z += Random.Range(0.0f, positionAxis.z);
        }

        calculatePosition = false;
        positionTimer = 0;
    }

    void vibrateposition()
    {
        float sum = positionAxis.x + positionAxis.y + positionAxis.z;
        // Skipped when the three axis amounts sum to zero, which also happens for mixed signs such
        // as (1,-1,0).
        if (enablePosition && positionFrequency != 0 && sum != 0)
        {
            if (calculatePosition)
            {
                // The frame that picks a target does not move the object.
                doPositionCalculation();
            }
            else
            {
                moveDirection = positionTarget - nowPosition;
                // Closes positionFrequency times deltaTime of the remaining gap, e.g. frequency
                // 0.5 at 0.02 s closes 1% per frame, with a new target after 0.5 s.
                nowPosition += moveDirection * Time.deltaTime * positionFrequency;

                positionTimer += Time.deltaTime;//used for counting
                if (positionTimer >= positionFrequency)//if the timer reaches
                {
                    calculatePosition = true;
                }
            }

            objectToVibrate.transform.localPosition = nowPosition;
        }
    }

    void vibrate()
    {
        vibrateposition();
    }

    void Update()
    {
        if (activated)
        {
            if (onlyIfVisible && renderObject != null)
            {
                if (renderObject.isVisible)
                {
                    vibrate();
                }
            }
            else
            {
                vibrate();
            }
        }
    }
}
