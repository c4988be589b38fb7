/*
 * Turns mouse or touch movement into swipes. Every platform other than iPhone reads the mouse; on
 * iPhone the first touch is read. Per-frame movement is summed while input is held. Once the sum
 * passes a distance threshold, it is matched against the horizontal and vertical axes. Each
 * matched swipe sends its configured message to messageTarget and "disableAll" to
 * disableGuiTarget, and input is then paused for pauseDuration.
 */
using UnityEngine;

public class touchSlideManager : MonoBehaviour {
	
	public float slideThreshold = 12f;
	public Vector2 horVec = new Vector2(1, 0);
	public float horThreshold = 0.5f;
	public Vector2 verVec = new Vector2(0, 1);
	public float verThreshold = 0.5f;
	public float pauseDuration = 0.5f;
	
	
	//EXTERNES OBJEKT
	public GameObject disableGuiTarget;
	
	//MESSAGETARGET
	public GameObject messageTarget;
	public string leftSlideFunction;
	public string rightSlideFunction;
	public string upSlideFunction;
	public string downSlideFunction;
	
	//Variables
	private float sThrSq;
	private bool touch;
	private bool touchReleased;
	private Vector2 touchDeltaPos;
	private Vector2 touchPos;
	private Vector3 lastTouchPos;
	private Vector2 deltaPosAdd;
	
	private bool slidePause;
	private float slidePauseTimer;

	private bool activated;
	
	
	void Start(){
		
		// The distance threshold is a fraction of the screen width, squared so it can be compared
		// with sqrMagnitude without a square root. Example: width 960 and slideThreshold 12 give
		// 80 pixels, so sThrSq is 6400.
		sThrSq = Screen.width / slideThreshold;
		sThrSq *= sThrSq;
		
		if(messageTarget==null){
			messageTarget=this.gameObject;
		}
		
		slidePauseTimer=0f;
		slidePause=false;
		
		
		if(disableGuiTarget==null){
			disableGuiTarget = this.gameObject;
		}
		
		ActivateSlider();
	}
	
	public void ActivateSlider(){
		activated=true;
	}
	
	public void DeactivateSlider(){
		activated=false;
	}
	

	/// <summary>
	/// While paused no input is read; the summed movement and the last mouse position are reset
	/// when the pause ends.
	/// </summary>
	void Update (){
		
		if(!activated){
			return;
		}

		if(!slidePause){
			getScreenTouches();
			determineSlide();
		}
		else{
			slidePauseTimer+=Time.deltaTime;
			if(slidePauseTimer>pauseDuration){
				slidePauseTimer=0f;
				slidePause=false;
				deltaPosAdd=Vector2.zero;
				resetLastMousePosition();
			}
		}
	}
	
	public void resetLastMousePosition(){
		lastTouchPos = Input.mousePosition;
	}
	
	public bool getScreenTouches(){
		
		touch=false;
		touchDeltaPos=Vector2.zero;
		
		//PC
		if(Application.platform != RuntimePlatform.IPhonePlayer){
		
			
			if ( Input.GetMouseButton(0)){
				touch=true;
				touchPos.x=Input.mousePosition.x;
				touchPos.y=Input.mousePosition.y;
			}
			
			// On the mouse path, the delta is measured from the position stored in the previous
			// frame, whether or not the button is held.
			touchDeltaPos= Input.mousePosition - lastTouchPos;
		}
		//MOBILE
		else if (Input.touchCount > 0){
			touch=true;
			touchDeltaPos=Input.touches[0].deltaPosition;
			touchPos=Input.touches[0].position;
		}
		return touch;
	}
	
	/// <summary>
	/// Returns the unit axis of the swipe found in this call, or zero.
	/// </summary>
	public Vector2 determineSlide(){
		Vector2 dir = Vector2.zero;
		if(touch){
			
			deltaPosAdd+=touchDeltaPos;
			
			// The horizontal and vertical tests run one after the other. A 45-degree drag has a
			// dot of about 0.707 with both axes, so both swipes fire, and dir ends up vertical
			// because it is assigned last.
			if(deltaPosAdd.sqrMagnitude>sThrSq){
				float dotres=Vector2.Dot( deltaPosAdd.normalized, horVec);
				if(Mathf.Abs(dotres)>horThreshold){
					if(dotres>0){
						slidePause=true;
						slidePauseTimer=0f;
						dir = new Vector2(1, 0);
						
						// With an empty function name, neither the swipe message nor "disableAll"
						// is sent, but the pause still starts.
						if(rightSlideFunction!=""){
							messageTarget.SendMessage(rightSlideFunction);
							disableGuiTarget.SendMessage("disableAll", 0f);
						}
						Debug.Log("Right!");
					}
					else{
						slidePause=true;
						slidePauseTimer=0f;
						dir = new Vector2(-1, 0);
						
						if(leftSlideFunction!=""){
							messageTarget.SendMessage(leftSlideFunction);
							disableGuiTarget.SendMessage("disableAll", 0f);
						}

						Debug.Log("Left!");
						
					}
				}
					
				dotres=Vector2.Dot( deltaPosAdd.normalized, verVec);
				if(Mathf.Abs(dotres)>verThreshold){
					if(dotres>0){
						slidePause=true;
						slidePauseTimer=0f;
						dir = new Vector2(0, 1);
						
						if(upSlideFunction!=""){
							messageTarget.SendMessage(upSlideFunction);
							disableGuiTarget.SendMessage("disableAll", 0f);
						}
						Debug.Log("Up!");
					}
					else{
						slidePause=true;
						slidePauseTimer=0f;
						dir = new Vector2(0, -1);
						
						if(downSlideFunction!=""){
							messageTarget.SendMessage(downSlideFunction);
							disableGuiTarget.SendMessage("disableAll", 0f);
						}
						Debug.Log("Donw!");
					}
				}
			}
			
			// The Vector2 touch position becomes a Vector3 with z set to 0.
			lastTouchPos=touchPos;
			touchReleased=false;
		}
		else if(touchReleased){
			deltaPosAdd=Vector2.zero;
		}
		
		touchReleased=true;
		

		if(Application.platform != RuntimePlatform.IPhonePlayer){
			// Storing the mouse position every frame keeps the next delta a single frame's
			// movement.
			lastTouchPos= Input.mousePosition;
		}
		return dir;
	}
}
