/*
 * At Start, sets every clip of animObject to one speed. The speed comes from the static
 * playerSpeed passed through rangeMapper with the range 2.5–8.5 and target 1.0–2.5.
 */
using UnityEngine;

public class SetAnimationSpeedByPlayerSpeed : MonoBehaviour
{
    public static float playerSpeed;
    public Animation animObject;

	// Use this for initialization
	void Start ()
    {
        float animSpeed = hlpManager.valueMapper.rangeMapper(playerSpeed, 2.5f, 8.5f, 1.0f, 2.5f);

        setDefaultAnimationSpeed(animSpeed);
	} 

    void setDefaultAnimationSpeed(float animSpeed)
    {
        foreach (AnimationState state in animObject) 
        {
            if (state != null) 
            {
                state.speed = animSpeed;
            }
        }    
    }
}
