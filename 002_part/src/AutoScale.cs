/*
 * Grows or shrinks an object's local scale every frame while activated, optionally only when its
 * renderer is visible. Each step is either baseScale or scaleAxis times scaleSpeed per second,
 * clamped at zero per axis. The component can switch itself off once two or more axes hit the
 * clamp in one frame.
 */
using UnityEngine;

public class AutoScale : MonoBehaviour
{
    public bool autoStart;
    bool activated;

    public bool clampMinToZero = true;
    public bool deactivateOnZero = true;
    public bool scaleOnlyIfVisible;

    public GameObject objectToScale;
    public Renderer renderObject;

    public Vector3 scaleAxis;
    public float scaleSpeed;
    public bool uniformScale;

    Vector3 currentScale;
    Vector3 baseScale;

    int zeroCounter;

    void Start()
    {
        if (objectToScale == null)
        {
            objectToScale = gameObject;
        }
        if (renderObject == null)
        {
            renderObject = objectToScale.renderer;
        }

        currentScale = objectToScale.transform.localScale;
        baseScale = currentScale;

        if (autoStart)
        {
            activated = true;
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

    public void SetScale(Vector3 scale)
    {
        baseScale = scale;
        currentScale = scale;
    }

    void SetNewScale()
    {
        if (uniformScale)
        {
            // Uniform growth is proportional to the base, e.g. base (2,1,1) at speed 0.5 adds
            // (1,0.5,0.5) per second, keeping proportions.
            currentScale += baseScale * scaleSpeed * Time.deltaTime;
        }
        else
        {
            currentScale += scaleAxis * scaleSpeed * Time.deltaTime;
        }
        if (clampMinToZero)
        {
            if (currentScale.x < 0)
            {
                currentScale.x = 0;
                zeroCounter++;
            }
            if (currentScale.y < 0)
            {
                currentScale.y = 0;
                zeroCounter++;
            }
            if (currentScale.z < 0)
            {
                currentScale.z = 0;
                zeroCounter++;
            }

            // Example: (0.1,0.1,1) shrinking on x and y by 0.2 becomes (-0.1,-0.1,1); the two
            // clamps reach the threshold and scaling stops.
            if (deactivateOnZero && zeroCounter >= 2)
            {
                deactivate();
            }
            // The counter covers only the current frame.
            zeroCounter = 0;
        }
        objectToScale.transform.localScale = currentScale;
    }

    void Update()
    {
        if (activated)
        {
            // Without a renderer, visibility cannot be tested, so it scales unconditionally.
            if (scaleOnlyIfVisible && renderObject != null)
            {
                if (renderObject.isVisible)
                {
                    SetNewScale();
                }
            }
            else
            {
                SetNewScale();
            }
        }
    }
}
