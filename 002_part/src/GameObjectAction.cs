/*
 * Exposes one-call edits to its own GameObject: destroying it now or after a delay in seconds,
 * changing its tag, and toggling its BoxCollider and its Rigidbody's kinematic flag.
 */
using UnityEngine;


    public class GameObjectAction : MonoBehaviour
    {

        public void destroyObject()
        {
            Destroy(gameObject);
        }

        public void destroyObjectAfterSeconds(float delay)
        {
            Destroy(gameObject, delay);
        }

        public void setObjectTag(string tagName)
        {
            gameObject.tag = tagName;
        }

        public void setBoxColliderEnableState(bool state)
        {
            BoxCollider bc = gameObject.GetComponent<BoxCollider>();
            bc.enabled = state;
        }

        public void setRigidbodyCinematicState(bool state)
        {
            // Setting isKinematic to true stops forces and collisions from moving the body.
            Rigidbody rb = gameObject.GetComponent<Rigidbody>();
            rb.isKinematic = state;
        }
    }
