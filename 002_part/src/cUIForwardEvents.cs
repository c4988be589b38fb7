/*
 * Passes NGUI drag deltas on to a target, looked up by object name at Start when one is given; if
 * the target has a touchSlideManager, each gesture is locked to the axis it first moves along.
 */
using UnityEngine;

public class cUIForwardEvents : UIForwardEvents {
	
	private touchSlideManager touchSlideManager;
	public string getTargetFromObjectName;
	public CustomDataType.AxisDirection allowedDragDirection = CustomDataType.AxisDirection.Both;
	
	private bool lockVert = false;
	private bool lockHor = false;
	private bool touch = false;
	
	private void Start(){
		if(getTargetFromObjectName.notNullOrEmpty()) target = ObjectManager.getGameObject(getTargetFromObjectName);
		if(target != null) touchSlideManager = target.GetComponent<touchSlideManager>();
	}
		
	void OnDrag(Vector2 delta) {
		
		if(onDrag && target != null) {
		
			if(touchSlideManager) {
				
				// touch keeps the last getScreenTouches result; when it is false, the next drag
				// starts a new gesture with both locks cleared.
				if(!touch){
					lockHor = false;
					lockVert = false;
					touchSlideManager.resetLastMousePosition();
				}
				
				touch = touchSlideManager.getScreenTouches();
				
				Vector2 dir = touchSlideManager.determineSlide();
				
				// Example: a first (1, 0) slide sets lockVert and is forwarded unless only
				// Vertical is allowed; later (0, 1) slides are dropped until the gesture resets,
				// and other directions forward nothing.
				if(!lockHor){
					if(dir == new Vector2(-1, 0) || dir == new Vector2(1, 0)){
						if(allowedDragDirection != CustomDataType.AxisDirection.Vertical){
							target.SendMessage("OnDrag",delta,SendMessageOptions.DontRequireReceiver);
						}
						lockVert = true;	
					}
				}
				if(!lockVert){
					if(dir == new Vector2(0,-1) || dir == new Vector2(0,1)){
						if(allowedDragDirection != CustomDataType.AxisDirection.Horizontal){
							target.SendMessage("OnDrag",delta,SendMessageOptions.DontRequireReceiver);
						}
						lockHor = true;	
					}
				}
				
			} else {
				target.SendMessage("OnDrag",delta,SendMessageOptions.DontRequireReceiver);
			}
			

		}
	}
	
}
