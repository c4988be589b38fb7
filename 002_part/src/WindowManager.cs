/*
 * MessageDispatcher whose Start publishes it through the static instance.
 */
using UnityEngine;

public class WindowManager : MessageDispatcher {
	
	public static WindowManager instance;
	
	void Start () {
		instance=this;
	}
}
