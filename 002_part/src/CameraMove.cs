/*
 * Pans the camera across the ground plane with a two-finger drag and keeps the motion going
 * afterwards with decaying momentum. While two or more fingers are down it turns off the shared
 * CameraObjectRotator, and it turns it back on when fewer remain.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {
    public float friction;
    public float speed;
    Vector3 moveDirection = new Vector3(0, 0, 0);
    public CameraObjectRotator camRot;

    Vector2 lastTouchPos1, lastTouchPos2;
    /// <summary>
    /// Resets whenever fewer than two fingers touch, so the first moving frame of a new gesture
    /// stores the current positions and produces a zero delta instead of a jump from stale ones.
    /// </summary>
    bool firstTouch = true;

    void Update () {
        if (Input.touchCount >= 2) {
            camRot.deactivate();
            Touch touch1 = Input.touches[0];
            Touch touch2 = Input.touches[1];

            if (touch1.phase == TouchPhase.Moved && touch2.phase == TouchPhase.Moved) {
                if (firstTouch) {
                    lastTouchPos1 = touch1.position;
                    lastTouchPos2 = touch2.position;
                    firstTouch = false;
                }

                Vector2 touchDelta1 = lastTouchPos1 - touch1.position;
                Vector2 touchDelta2 = lastTouchPos2 - touch2.position;

                // The dot product of raw pixel deltas is positive only when both fingers move
                // roughly the same way: (3,0) and (3,0) give 9 and pan, while a pinch such as
                // (3,0) and (-3,0) gives -9 and is left alone.
                if (Vector2.Dot(touchDelta1, touchDelta2) > 0.65f) {
                    Vector3 forward = transform.forward;
                    forward.y = 0f;
                    forward.Normalize();

                    Vector3 right = transform.right;
                    right.y = 0f;
                    right.Normalize();

                    // The deltas are last minus current, so dragging upward gives a negative y and
                    // moves the camera back along its flattened forward direction.
                    moveDirection += forward * touchDelta1.y * Time.deltaTime * speed;
                    moveDirection += right * touchDelta1.x * Time.deltaTime * speed;
                }

                lastTouchPos1 = touch1.position;
                lastTouchPos2 = touch2.position;
            }
        } else {
            firstTouch = true;
            camRot.activate();
        }

        // moveDirection is applied as a per-frame displacement and shrinks by friction * deltaTime
        // of itself each frame; with friction 2 at 0.02 s, 96% carries over.
        moveDirection -= friction * moveDirection * Time.deltaTime;
        transform.position += moveDirection;
    }
}
