/*
 * Turns the camera's Euler angles in response to a mouse drag in the editor or a single touch on a
 * device, using momentum, friction and spring-like end stops. getScreenTouches fills touch,
 * touchPos and touchDeltaPos each frame, and rotateAround then turns those into an angular
 * velocity (touchBuffer) that is added to eRotation. Both steps run only while active is set, and
 * CameraMove and CameraZoom clear it during two-finger gestures.
 */
using UnityEngine;

/*
	Purpose: Swipe with deAcceleration around object.
*/

public class CameraObjectRotator : MonoBehaviour {
    private Vector2 touchDeltaPos;                      //The distance the touch has moved since the last frame
    private Vector3 lastTouchPos;                       //The last position of the touch
    private Vector2 touchPos;                           //The last position of the touch
    private bool touch;                                 //are we touching
    private bool touchHold;                             
    private Vector2 deltaPosAdd;
    private float xaxis = 0;                            //the x axis of the camera
    private float yaxis = 0;                            //the y axis of the camera
    private Vector3 touchBuffer;                        //the falue the touch should ad to the roataion
    private Vector3 eRotation;                          //the rotation of the camera
    private Vector3 bForce;                             //the force of the end stops
    /// <summary>
    /// Starts false, so no rotation happens until something calls activate.
    /// </summary>
    private bool active;

    public bool stickyTouch = true;                     //if true, when the player takes thier finger of the screen the camera stops.
    public Vector3 lookTarget;
    public float rotSpeed;                                //the multiplier of the touch delta
    public Vector3 limitMax;                              //the rotation limit max
    public Vector3 limitMin;                              //the rotation limit min
    public float backForce;                             //then multipier of the backforce vector3
    public float friction;                               //the deAcceleration of the rottaion when nor touching
    	
    private Touch iTouch;
	
    public void activate () {
        active = true;	
    }

    public void deactivate () {
        active = false;	
    }

	void Start () {
        // The starting angles are read after LookAt, so all later accumulation begins from facing
        // lookTarget.
        transform.LookAt(lookTarget);
        eRotation = transform.eulerAngles;
	}
	
	void Update () {
        if (active) {
            getScreenTouches();
            rotateAround();		
        }
	}


    /*
        Get all the touch input of the screen.
    */
    void getScreenTouches () {
        touch = false;
        touchDeltaPos = Vector2.zero;

        // In the editor the mouse stands in for the touch; its delta comes from lastTouchPos,
        // which rotateAround records at the end of each frame.
        if (cGlobals.isPlatformEditor()) {
            if (  Input.GetMouseButton(0)) {
                touch = true;
                touchPos.x = Input.mousePosition.x;
                touchPos.y = Input.mousePosition.y;
            }
            touchDeltaPos = Input.mousePosition - lastTouchPos;
        } else if (Input.touchCount > 0) {
            touch = true;
            touchDeltaPos = Input.touches[0].deltaPosition;
            touchPos = Input.touches [0].position;
            iTouch = Input.touches [0];

        }
    }


    /*
        Make the camera rotate around.
    */
    void rotateAround () {


        if (cGlobals.isPlatformEditor()) {
            if (touch) {
                // With stickyTouch the velocity is replaced by the current drag each moving frame,
                // so the rotation follows the finger directly; otherwise drags add up, scaled by
                // deltaTime.
                if (stickyTouch) {
                    touchBuffer = new Vector3(-touchDeltaPos.y, touchDeltaPos.x, 0) * rotSpeed;
                } else {
                    touchBuffer +=  new Vector3(-touchDeltaPos.y, touchDeltaPos.x, 0) * rotSpeed * Time.deltaTime;
                }
            }
        } else if (Input.touchCount > 0) {
            if (iTouch.phase == TouchPhase.Moved) {
                if (stickyTouch) {
                    touchBuffer = new Vector3(-touchDeltaPos.y, touchDeltaPos.x, 0) * rotSpeed;
                } else {
                    touchBuffer +=  new Vector3(-touchDeltaPos.y, touchDeltaPos.x, 0) * rotSpeed * Time.deltaTime;
                }
            }
        }

        // Friction decays the velocity every frame, including while touching.
        touchBuffer -= friction * touchBuffer * Time.deltaTime;
        // bForce was computed on the previous frame, so the pull back toward a limit acts one
        // frame after the overshoot and grows with its size and with backForce.
        eRotation += bForce * Time.deltaTime * backForce;
        eRotation += touchBuffer * Time.deltaTime;

        bForce = Vector3.zero;

        // The x limits always apply. The y limits below are checked only when they are non-zero,
        // so a zero y limit leaves that side unbounded.
        if (eRotation.x > limitMax.x)
            bForce.x = limitMax.x - eRotation.x;
        if (eRotation.x < limitMin.x)
            bForce.x = limitMin.x - eRotation.x;

        if (limitMax.y != 0) {
            if (eRotation.y > limitMax.y)
                bForce.y = limitMax.y - eRotation.y;
        }
        if (limitMin.y != 0) {
            if (eRotation.y < limitMin.y)
                bForce.y = limitMin.y - eRotation.y;
        }
        transform.eulerAngles = eRotation;

        if (touch) {

            // On the first frame of a new touch any leftover spin is cleared, so touching the
            // screen stops the momentum.
            if (!touchHold) {
                touchBuffer = Vector3.zero;
            }

            touchHold = true;
        } else {
            touchHold = false;
        }

        // Recorded every frame, even without a click, so the next editor delta measures just one
        // frame of mouse movement.
        if (Application.platform != RuntimePlatform.IPhonePlayer) {
            lastTouchPos = Input.mousePosition;
        }
    }
}
