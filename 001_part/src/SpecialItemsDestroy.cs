using UnityEngine;

/// <summary>
/// Has no behaviour. Putting it on an object changes nothing at runtime.
/// </summary>
public class SpecialItemsDestroy : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
