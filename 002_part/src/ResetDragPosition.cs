/*
 * Resets the draggable panel dP to its start position whenever resetDrag is called.
 */
using UnityEngine;

public class ResetDragPosition : MonoBehaviour {
	
	public UIDraggablePanel dP;
	public void resetDrag () {
		DebugManager.cBug(this,"ResetDragPosition");
		dP.ResetPosition();
	}
	
}
