/*
 * Tweens a transform with eased NGUI tweens between its starting pose and either an offset
 * position or an absolute scale. When switchMove is set, each call alternates direction; otherwise
 * every call goes to the offset or target scale.
 */
using UnityEngine;

public class cUIMove : MonoBehaviour
{	
	public Vector3 pressed;
	
	public Transform tweenTarget;
	
	public Vector3 scaleAmount;
	
	public bool switchMove;
	
	private Vector3 mPos;
	private Vector3 mScale;
	
	public float duration = 0.6f;
	
	private bool moveForward = true;
	private bool scaleForward = true;

	private void Start ()
	{
		if (tweenTarget == null) 
			tweenTarget = transform;
			
		mPos = tweenTarget.localPosition;
		mScale = tweenTarget.localScale;
	}

	public void moveIt()
	{
		(TweenPosition.Begin(tweenTarget.gameObject,duration,moveForward ? mPos + pressed : mPos)).method = UITweener.Method.EaseInOut;
		if(switchMove) moveForward = moveForward ? false: true;
	}
	
	public void scaleIt()
	{
		(TweenScale.Begin(tweenTarget.gameObject,duration,scaleForward ? scaleAmount : mScale)).method = UITweener.Method.EaseInOut;
		if(switchMove) scaleForward = scaleForward ? false: true;
	}
	
	/// <summary>
	/// Reports the direction the next moveIt will take, because the flag is toggled right after
	/// each tween starts.
	/// </summary>
	public bool getForward()
	{
		return(moveForward);
	}
}
