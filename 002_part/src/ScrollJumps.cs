/*
 * Moves a draggable panel with the left or right vector. With ABSOLUTE the vector is a position to
 * move to; with RELATIVE it is an offset to move by.
 */
using UnityEngine;

public class ScrollJumps : MonoBehaviour {
	
	public UIDraggablePanel drag;
	
	public enum Style{
		ABSOLUTE,
		RELATIVE
	}
	
	public Vector3 left;
	public Vector3 right;
	
	public Style space;
	
	// Use this for initialization
	void Start () {
		if(drag == null){
			drag = gameObject.GetComponent<UIDraggablePanel>();
		}
	}
	
	public void jumpLeft(){
		if(space == Style.ABSOLUTE){
			drag.MoveAbsolute(left);
		}
		if(space == Style.RELATIVE){
			drag.MoveRelative(left);
		}		
		// Then calls Press(false) on the panel, as happens at the end of a touch.
		drag.Press (false);
	}
	
	public void jumpRight(){
		if(space == Style.ABSOLUTE){
			drag.MoveAbsolute(right);
		}
		if(space == Style.RELATIVE){
			drag.MoveRelative(right);
		}		
		drag.Press (false);
	}
}
