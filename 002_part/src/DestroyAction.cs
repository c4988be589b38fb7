/*
 * Removes the GameObject it is attached to, either unconditionally or only when the object's name
 * equals the given string.
 */
using UnityEngine;


    public class DestroyAction : MonoBehaviour
    {

        public void destroyObject()
        {
            Destroy(gameObject);
        }

        public void destroyObjectByName(string name)
        {
            if (gameObject.name == name)
            {
                Destroy(gameObject);
            }
        }
    }
