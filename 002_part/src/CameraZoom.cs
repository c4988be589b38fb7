/*
 * Zooms the camera by moving it along its local z axis in response to a two-finger pinch, with
 * momentum, friction and spring end stops. It turns off the shared CameraObjectRotator while two
 * fingers are down and turns it back on otherwise.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour {
    private float minPinchDistance = 0;                                  //the minumum distance the two fingers have travelled
    private float pinchRatio = 0.5f;                                     //the ratio between the pinch and the zoom, 2:1

    private Vector3 zoom;                                               //the vector3 of the zoom (we only use the z axis)
    public float limitMax;                                              //the max limit of the camera zoom
    public float limitMin;                                              //the min limit of the camera zoom
    float bForce = 0;                                               //the force of the end stops

    public float backForce;                                             //the multiplier of the end stop force
    private float touchBuffer;                                          //the buffer of the touch to be fed into the zoom
    private bool touch;                                                 //are we touching
    public float friction;                                              //the friction value of the touch buffer
    public float speed;                                                 //the multiplier of the touch buffer
    private float pinchAmmount;                                         //the working distance of the pinch
    public CameraObjectRotator camRot;
	
    void Start () {
        // zoom is the only source of position: it is written to localPosition every frame, so the
        // object's authored position is overridden from the first Update.
        zoom.z = -10;         // The starting zoom level
		
    }
	
    void Update () {
        touch = false;
        if (Input.touchCount >= 2) {
            touch = true;
            camRot.deactivate();
            Touch touch1 = Input.touches [0];
            Touch touch2 = Input.touches [1];


            if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved) {
                float currentPinchDistance = Vector2.Distance (touch1.position, touch2.position);
                // The previous distance is rebuilt from this frame's deltaPosition, so no state
                // from earlier frames is needed.
                float pastPinchDistance = Vector2.Distance (touch1.position - touch1.deltaPosition, touch2.position - touch2.deltaPosition);
                float ammount = currentPinchDistance - pastPinchDistance;

                if (Mathf.Abs (ammount) > minPinchDistance) {
                    // Fingers moving 20 pixels further apart give 20 * 0.5 * speed. With
                    // minPinchDistance at 0, any non-zero change replaces the current zoom
                    // velocity.
                    pinchAmmount = ammount * pinchRatio * speed;
                }
            }
        }else {
			camRot.activate();
		}
		
        bForce = 0;
        // Beyond limitMax (the smaller z) the pull is toward limitMax. The limitMin check runs
        // second and overrides it if both hold.
        if (transform.localPosition.z <= limitMax) {
            bForce = limitMax - zoom.z;        
        }
        // It reads localPosition, which equals last frame's zoom, while the pull is measured from
        // zoom.z.
        if (transform.localPosition.z >= limitMin) {
            bForce = limitMin - zoom.z;
        }   

        pinchAmmount -= friction * pinchAmmount * Time.deltaTime;
        zoom.z += pinchAmmount * Time.deltaTime;

        zoom.z += bForce * Time.deltaTime * backForce;
        // Only z is driven, so x and y are pinned to zero in local space each frame.
        zoom.x = 0; 
        zoom.y = 0;
    
        transform.localPosition = zoom;
    }
}
