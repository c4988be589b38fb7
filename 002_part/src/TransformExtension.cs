/*
 * Extension methods for Transform that reset local values, overwrite a single local or world
 * position component, ease a local component toward zero, and find the prefab root. The root
 * search walks up the parents until it finds an ObjectData flagged isPrefabRoot, and returns the
 * topmost transform otherwise.
 */
using UnityEngine;

public static class TransformExtension
{
    /// <summary>
    /// Sets identity local values; world values still depend on the parent.
    /// </summary>
    public static void resetTransform(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    public static void setX(this Transform transform, float x)
    {
        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
    }

    public static void setY(this Transform transform, float y)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
    }

    public static void setZ(this Transform transform, float z)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
    }

    /// <summary>
    /// These world-space variants write position instead of localPosition, so the parent's
    /// transform is taken into account.
    /// </summary>
    public static void setGlobalX(this Transform transform, float x)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }

    public static void setGlobalY(this Transform transform, float y)
    {
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }

    public static void setGlobalZ(this Transform transform, float z)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, z);
    }

    public static void alignToZeroX(this Transform transform, float speed)
    {
        // Each call removes speed times deltaTime of the value, an exponential ease: x 1, speed 2
        // and deltaTime 0.1 give 0.8.
        float tmpx = transform.localPosition.x;

        tmpx -= tmpx * speed * Time.deltaTime;

        // Snaps small values to exactly zero so the ease finishes instead of approaching zero
        // forever.
        if (Mathf.Abs(tmpx) < 0.01f)
        {
            tmpx = 0;
        }

        transform.localPosition = new Vector3(tmpx, transform.localPosition.y, transform.localPosition.z);
    }

    public static void alignToZeroY(this Transform transform, float speed)
    {
        float tmpy = transform.localPosition.y;

        // Same ease as alignToZeroX, applied to y.
        tmpy -= tmpy * speed * Time.deltaTime;

        if (Mathf.Abs(tmpy) < 0.01f)
        {
            tmpy = 0;
        }

        transform.localPosition = new Vector3(transform.localPosition.x, tmpy, transform.localPosition.z);
    }

    public static void alignToZeroZ(this Transform transform, float speed)
    {
        float tmpz = transform.localPosition.z;

        tmpz -= tmpz * speed * Time.deltaTime;

        if (Mathf.Abs(tmpz) < 0.01f)
        {
            tmpz = 0;
        }

        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, tmpz);
    }

    /// <summary>
    /// Each call moves one level up, so the recursion returns the first flagged ancestor or,
    /// failing that, the hierarchy root.
    /// </summary>
    static Transform checkParentForRoot(Transform trans)
    {
        // check to see if we have a parent, otherwise we step out
        if (trans.parent == null)
        {
            return trans;
        }

        // bump up the hierarchy to the parent
        trans = trans.parent;

        // if one of the parents has a "ObjectData", return that transform
        ObjectData objectData = trans.GetComponent<ObjectData>();
        if (objectData)
        {
            if (objectData.isPrefabRoot)
            {
                return trans;
            }
            else
            {
                trans = checkParentForRoot(trans);
            }
        }
        else
        {
            trans = checkParentForRoot(trans);
        }
        return trans;
    }

    public static Transform getPrefabRoot(this Transform trans)
    {
        ObjectData objectData = trans.GetComponent<ObjectData>();
        // Checks the transform itself first, since checkParentForRoot starts at the parent.
        if (objectData && objectData.isPrefabRoot)
        {
            return trans;
        }
        return checkParentForRoot(trans);
    }

}
