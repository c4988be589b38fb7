/*
 * Scrolls scrollTarget by touch drags inside a screen rectangle, with fling on release, friction
 * and a spring back into the content's limits. It stays idle until setUnionSize or setScrollData
 * gives the content size and activates it. Each Update turns input into a per-frame step in
 * scrollBuffer, zeroes disabled axes, adds a pull-back toward the allowed range and writes the sum
 * to scrollTarget's local position.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;


public class viewScroller : MonoBehaviour {
	
	public bool scrollVertical = true;
	public bool scrollHorizontal;
	
	public Rect scrollRect;
	public UIPanel scrollPanel;
	private Vector2 scrollPos;
	private Vector2 scrollBuffer;
	private float friction;
	private float backForce;
	private Vector2 elementSize;
	private Vector2 unionSize;
	private int elementCount;
	public Vector2 addTolerance;
	public Transform scrollTarget;
	private bool activated;
	private Interpolator avarageSlideSpeedX = new Interpolator();
	private Interpolator avarageSlideSpeedY = new Interpolator();
	private bool touchReleased = true;
	
	public struct scrollerData{
		public Vector2 elementSize;
		public int elementCount;
	}
	
	void Start () {
	
		friction = 4;
		backForce = 0.5f;
		
		avarageSlideSpeedX.createFloatArray(6);
		avarageSlideSpeedY.createFloatArray(6);
		
		if(scrollPanel != null){
			scrollRect.width = scrollPanel.clipRange.z;
			scrollRect.height = scrollPanel.clipRange.w;
			
			// Centres the panel's clip size on the screen, since scrollRect is tested against
			// touch positions in screen pixels.
			scrollRect.x = (Screen.width - scrollRect.width) / 2;
			scrollRect.y = (Screen.height - scrollRect.height) / 2;
		}
	}
	
	void Update () {
		
		if(activated){
			updateScoller();
		}

	}
	
	public void setUnionSize(Vector2 size){
		unionSize.x = size.x;
		unionSize.y = size.y;
		
		unionSize += addTolerance;
		
		activated = true;

	}
	
	public void setScrollData(scrollerData data)
	{
		elementSize = data.elementSize;
		elementCount = data.elementCount;
		
		// Both axes use the same count; e.g. elements of (200, 80), count 5 and tolerance (0, 20)
		// give (1000, 420).
		unionSize.x = elementSize.x * elementCount;
		unionSize.y = elementSize.y * elementCount;
		
		unionSize += addTolerance;
		
		activated = true;
	}
	
	private void updateScoller(){
		
		if(Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			
			if(scrollRect.Contains(touch.position))
			{
				scrollBuffer = touch.deltaPosition;
				avarageSlideSpeedX.addFloat(touch.deltaPosition.x);
				avarageSlideSpeedY.addFloat(touch.deltaPosition.y);
				
				// Deltas under 1 pixel stop the content but still feed the averages.
				if(touch.deltaPosition.sqrMagnitude < 1 ){
					scrollBuffer = Vector2.zero;
				}
				
				touchReleased = false;
				
			}
		} else {
			
			if(!touchReleased){
				// On the first frame without a touch, the averaged recent deltas times 1.2 become
				// the fling.
				scrollBuffer.x = avarageSlideSpeedX.getAvarageFloat() * 1.2f;
				scrollBuffer.y = avarageSlideSpeedY.getAvarageFloat() * 1.2f;
			}
			
			touchReleased = true;
		}
		
		if(!scrollVertical){
			scrollBuffer.y = 0;
		}
		
		if(!scrollHorizontal){
			scrollBuffer.x = 0;
		}
		
		
		// Arrow keys override touch input with 100 units per frame; DownArrow wins when both are
		// held.
		if(Input.GetKey(KeyCode.UpArrow)){
			scrollBuffer = new Vector2(0,100f);
		}
		if(Input.GetKey(KeyCode.DownArrow)){
			scrollBuffer = new Vector2(0,-100f);
		}
		
		Vector2 resetBuffer = Vector2.zero;
			
		if(scrollPos.y < 0f){
			resetBuffer.y = -scrollPos.y;
		} else if(unionSize.y > scrollRect.height) {
			// Example: content 420 high in a 300-high view gives max 120; at y 150 the pull-back
			// is -30, and backForce 0.5 moves it 15 this frame.
			float max = unionSize.y - scrollRect.height;
			
			if(scrollPos.y > max){
				resetBuffer.y = -(scrollPos.y - max);
			}
		} else {
			// Content no taller than the view is always pulled back to 0.
			resetBuffer.y = -scrollPos.y;
		}
		
		// Horizontally the content runs to the right, so it is pulled back from above 0 or below
		// −(content width − view width) the same way.
		if(scrollPos.x > 0f){
			resetBuffer.x = -scrollPos.x;
		} else if(unionSize.x > scrollRect.width) {
			float maxX = unionSize.x - scrollRect.width;
			
			if(scrollPos.x < -maxX){
				resetBuffer.x = -(scrollPos.x + maxX);
			}
		} else {
			resetBuffer.x = -scrollPos.x;
		}
		
		
		
		// Friction acts only while no finger is down in the scroll rect: with a rate of 4 at 60 fps
		// the buffer loses about 6.7% per frame.
		if(Input.touchCount == 0 || !scrollRect.Contains(Input.GetTouch(0).position)){
			scrollBuffer -= friction * scrollBuffer * Time.deltaTime;
		}
		
		scrollPos += resetBuffer * backForce;
		
		scrollPos += scrollBuffer;
		
		scrollTarget.localPosition = new Vector3(scrollPos.x, scrollPos.y, scrollTarget.localPosition.z);
	}
	
	public void deactivateScroller(){
		DebugManager.cBug(this,"deactivateScroller()");
		activated = false;
	}
	public void activateScroller(){
		activated = true;
	}
}
