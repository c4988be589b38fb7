using UnityEngine;
using System;

public class Vibrato : MonoBehaviour
{
	
	private bool activated;
	public bool autoStart=true;
	
	public GameObject objectToVibrate;
	public bool onlyIfVisible;
	public Renderer renderObject;
	
	public bool enablePosition;
	private bool calculatePosition=true;
	public Vector3 positionAxis;
	public float positionFrequency;
	private Vector3 startPosition;
	private Vector3 nowPosition;
	private Vector3 positionTarget;
	private float positionTimer;
	private Vector3 moveDirection;
	
	void Start()
	{
		// Falls back to this object. Its renderer may still be null, which makes Update ignore
		// onlyIfVisible.
		if(objectToVibrate == null){ objectToVibrate = this.gameObject; }
		
		if(renderObject == null)
			renderObject = objectToVibrate.renderer;
		
		if(autoStart)
			activated=true;
		
		
		// Captured once, so the jitter always centres on the local position at Start.
		startPosition=objectToVibrate.transform.localPosition;
		nowPosition=startPosition;
		
	}
	
	public void deactivate()
	{		
		activated=false;
	}
	
	public void activate()
	{		
		activated=true;
	}
	
	public void doPositionCalculation()
	{
		// On each axis, the target is pushed back toward the start side. This bounds how far the
		// jitter can drift.
		if(nowPosition.x>startPosition.x)
		{
			positionTarget.x -= UnityEngine.Random.Range( 0, positionAxis.x);
		}
		else
		{
			positionTarget.x += UnityEngine.Random.Range( 0, positionAxis.x);
			
		}
		
		if(nowPosition.y>startPosition.y)
		{
			positionTarget.y -= UnityEngine.Random.Range( 0, positionAxis.y);
		}
		else
		{
			positionTarget.y += UnityEngine.Random.Range( 0, positionAxis.y);
			
		}
		
		if(nowPosition.z>startPosition.z)
		{
			positionTarget.z -= UnityEngine.Random.Range( 0, positionAxis.z);
		}
		else
		{
			positionTarget.z += UnityEngine.Random.Range( 0, positionAxis.z);
			
		}
		
		// The next Update frame starts moving toward the new target.
		calculatePosition=false;positionTimer=0;
	}
	
	
	
	
	
	private void vibrateposition()
	{
		float tempTotalPositionAxis=0;
		tempTotalPositionAxis =	positionAxis.x + positionAxis.y + positionAxis.z;
		
		if(enablePosition && positionFrequency!=0 && tempTotalPositionAxis!=0)
		{
			if(calculatePosition)
			{
				doPositionCalculation();
			}
			else
			{			
				moveDirection = positionTarget - nowPosition;
				// positionFrequency sets both speed and period. At 2, each frame covers
				// 2*deltaTime of the remaining gap, and a new target is picked every 2 seconds.
				nowPosition+=moveDirection * Time.deltaTime * positionFrequency;
				
				positionTimer+=Time.deltaTime;
				if(positionTimer>=positionFrequency)
					calculatePosition=true;
				
				
			}
			
			objectToVibrate.transform.localPosition=nowPosition;
		}
	}
	
	private void vibrate()
	{
		vibrateposition();
	}
	
	void Update ()
	{

		if(activated)
		{
			// With no renderer to check, the object vibrates regardless of visibility.
			if(onlyIfVisible && renderObject!=null)
			{
				if(renderObject.isVisible)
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
