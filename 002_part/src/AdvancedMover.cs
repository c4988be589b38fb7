/*
 * Drives a MegaShapeFollow along a MegaShape. Awake makes sure the follower has a target slot,
 * setShape fills slot 0, and the other methods set or test the follower's speed, alpha and
 * distance. Speed is signed by a stored direction, so setMoveDirection must be called before
 * setShapeFollowSpeed.
 */
using UnityEngine;

public class AdvancedMover : MonoBehaviour 
{
    public MegaShapeFollow shapeFollow;    

    private MegaShape shape;
    private int moveDirection = 1;

    void Awake()
    {
        if (shapeFollow)
        {
            // Adds a target when the list is empty so that setShape can index slot 0.
            if (shapeFollow.Targets.Count == 0)
            {
                MegaPathTarget newTarget = new MegaPathTarget();
                shapeFollow.Targets.Add(newTarget);
            }
        }
    }

    public void setShape(MegaShape shape)
    {
        this.shape = shape;
        if (shapeFollow)
        {
            shapeFollow.Targets[0].shape = shape;
        }
    }

    public void setMoveDirection(int dir)
    {
        moveDirection = dir;
    }   

    public void setShapeFollowSpeed(float speed)
    {
        // Example: direction -1 with speed 3 gives -3; changing direction later does not update
        // the speed already set.
        shapeFollow.speed = speed * moveDirection;
    }

    public float getShapeFollowAlpha()
    {
        return shapeFollow.Alpha;
    }

    public bool isShapeAvailable()
    {
        if (shape == null)
        {
            return false;
        }
        return true;
    }

    public bool isShapeFollowAlphaGreater(float endValue)
    {
        // The test is inclusive, so an alpha equal to endValue passes both this check and the
        // lesser check.
        if (shapeFollow.Alpha >= endValue)
        {
            return true;
        }
        return false;
    }

    public bool isShapeFollowAlphaLesser(float endValue)
    {
        if (shapeFollow.Alpha <= endValue)
        {
            return true;
        }
        return false;
    }

    public void setShapeAlpha(float alpha)
    {
        shapeFollow.Alpha = alpha;
    }

    public void setShapeDistance(float length)
    {
        shapeFollow.distance = length;
    }
}
