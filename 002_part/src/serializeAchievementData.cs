using UnityEngine;

/// <summary>
/// Both engine methods are empty.
/// </summary>
public class serializeAchievementData : MonoBehaviour {
	
	void Start ()
	{
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		
	}
}
