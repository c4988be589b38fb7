/*
 * Subclass of Facebook that adds no members of its own.
 */
using UnityEngine;

public class FacebookGraphAPI : Facebook {
	
}
