/*
 * Runs a three-view carousel over viewCount items: views sit in slots -1, 0 and 1, each scroll
 * shifts every view one slot while tweening position and scale, and the view pushed past an end
 * wraps to the other side with a new itemID. Start records each slot's rest transform, and
 * setFinalSlideTransform snaps views to them when a position tween ends. setViewCount snapshots
 * the views' base data once and restores it on later calls.
 */
using UnityEngine;

public class viewSlider : MonoBehaviour {
	
	public int viewCount;
	public viewDetail vDetailLast;
	public viewDetail vDetailCurrent;
	public viewDetail vDetailNext;
	
	public Transform[] tweenTargets;
	public Vector3 translateDistance;
	public Vector3 translateOffset;
	public Vector3 scaleTo;
	public Vector3 scaleTo1 = new Vector3(1,1,1);
	public float moveLeft;
	public float baseDuration;
	
	private class viewTrans{
		public Vector3 position;
		public Vector3 scale;
		public Quaternion rotation;
	}
	
	private Vector3 translateVec;
	/// <summary>
	/// Indexed by slot + 1, so slot -1 maps to 0 and slot 1 to 2.
	/// </summary>
	private viewTrans[] finViewTrans = new viewTrans[3];
	
	private Vector3 mScale;
	private Vector3 mPos;
	private int posChange;
	private int nextPos;
	private int curID;
	private float duration;
	
	private UITweener.Method tweenMethod;
	
	private bool loadBaseViewData;
	
	void Start(){
		translateVec = translateDistance;
		tweenMethod = UITweener.Method.EaseInOut;
		
		for(int i = 0; i < finViewTrans.Length; i++){
			finViewTrans[i] = new viewTrans();
		}
		
		// The three targets need distinct slots in -1..1; a slot outside that range throws, and a
		// repeated one leaves another slot's rest transform at default values.
		int curPosId = tweenTargets[0].gameObject.GetComponent<viewDetail>().curPos + 1;
		finViewTrans[curPosId].position = tweenTargets[0].localPosition;
		finViewTrans[curPosId].scale = tweenTargets[0].localScale;
		finViewTrans[curPosId].rotation = tweenTargets[0].localRotation;
		
		curPosId = tweenTargets[1].gameObject.GetComponent<viewDetail>().curPos + 1;
		finViewTrans[curPosId].position = tweenTargets[1].localPosition;
		finViewTrans[curPosId].scale = tweenTargets[1].localScale;
		finViewTrans[curPosId].rotation = tweenTargets[1].localRotation;
		
		curPosId = tweenTargets[2].gameObject.GetComponent<viewDetail>().curPos + 1;
		finViewTrans[curPosId].position = tweenTargets[2].localPosition;
		finViewTrans[curPosId].scale = tweenTargets[2].localScale;
		finViewTrans[curPosId].rotation = tweenTargets[2].localRotation;
		
	}
	
	public void setViewCount(int viewCount){
		this.viewCount = viewCount;
		
		if(!loadBaseViewData){
			vDetailNext.loadBaseData();
			vDetailCurrent.loadBaseData();
			vDetailLast.loadBaseData();
			
			loadBaseViewData = true;
		} else {
			vDetailNext.setBaseData();
			vDetailCurrent.setBaseData();
			vDetailLast.setBaseData();
			
			// Restored IDs are kept, except the last view, which gets viewCount - 1.
			vDetailLast.setLastId(viewCount - 1);
		}
	}
	
	public void scrollUp(){
		posChange = -1;
		duration = baseDuration;
		tweenMethod = UITweener.Method.EaseInOut;
		scrollItem();
		
	}
	public void scrollDown(){
		posChange = 1;
		duration = baseDuration;
		tweenMethod = UITweener.Method.EaseInOut;
		scrollItem();
		
	}
	public void scrollUpFast(float duration){
		posChange = -1;
		this.duration = duration;
		tweenMethod = UITweener.Method.Linear;
		scrollItem();
		
	}
	public void scrollDownFast(float duration){
		
		posChange = 1;
		this.duration = duration;
		tweenMethod = UITweener.Method.Linear;
		scrollItem();
		
	}
	
	public void scrollItem(){
		bool tween = true;
		
		foreach (Transform elem in tweenTargets) {			
			mScale = elem.localScale;
			mPos = elem.localPosition;
			curID = elem.gameObject.GetComponent<viewDetail>().itemID;
			// curPos is updated right away below, not when the tween ends, so a scroll during a
			// running tween starts from the new slots.
			nextPos = elem.gameObject.GetComponent<viewDetail>().curPos + posChange;
			
			if(nextPos == 0){
				
				// updateView, fIn and fOut use SendMessage's default options, which log an error
				// when the view has no receiver.
				elem.gameObject.SendMessage("updateView",1);
				BroadcastMessage("updateScrollPoint", curID, SendMessageOptions.DontRequireReceiver);
				
				if(enabled){
					// Scale tweens run only while this component is enabled; the position tween
					// further down always runs.
					TweenScale scaleTween = TweenScale.Begin(elem.gameObject, duration, tween ? Vector3.Scale(mScale, scaleTo1) : mScale);
					scaleTween.method = tweenMethod;
				}
				
				translateVec = translateDistance * posChange + translateOffset;
				
				elem.gameObject.SendMessage("fIn");
				
			} else if(nextPos == -1 || nextPos == 1){
				
				if(enabled){
					TweenScale scaleTween = TweenScale.Begin(elem.gameObject, duration, tween ? Vector3.Scale(mScale, scaleTo) : mScale);
					scaleTween.method = tweenMethod;
				}
				
				translateVec = translateDistance * posChange - translateOffset;
				
				elem.gameObject.SendMessage("fOut");
				
			} else if(nextPos == 2){
				
				// The wrapped view moves two steps on and is then given slot -1; newId steps back
				// by viewCount - 3 and wraps, e.g. viewCount 10 and curID 1 give 1 - 7 = -6,
				// wrapped to 4.
				translateVec = translateDistance * posChange * 2;
				nextPos = -1;
				int newId = curID - (viewCount-3);
				if(newId < 0){
					newId += viewCount;
				}
				elem.gameObject.GetComponent<viewDetail>().itemID = newId;
				elem.gameObject.BroadcastMessage("hide");
				
			} else if(nextPos == -2){
				
				translateVec = translateDistance * posChange * 2;
				nextPos = 1;
				int newId = curID + (viewCount-3);
				if(newId >= viewCount){
					newId -= viewCount;
				}
				elem.gameObject.GetComponent<viewDetail>().itemID = newId;
				elem.gameObject.BroadcastMessage("hide");
			}
			
			TweenPosition posTween = TweenPosition.Begin(elem.gameObject, duration, tween ? mPos + translateVec : mPos);
			posTween.method = tweenMethod;
			// Each view's tween calls setFinalSlideTransform, so it runs once per finished view
			// and each run snaps all three.
			posTween.eventReceiver = gameObject;
			posTween.callWhenFinished = "setFinalSlideTransform";
			
			elem.gameObject.GetComponent<viewDetail>().curPos = nextPos;
			
			Debug.Log("curPos: " + nextPos);
			Debug.Log("curID: " + curID);
		}
	}

	public void setFinalSlideTransform(){
		Debug.Log("FIN!");
				
		foreach (Transform elem in tweenTargets) {
			// Needs every curPos in -1..1; scrollItem keeps it there by mapping slots 2 and -2
			// back to the opposite side.
			int curPosId = elem.gameObject.GetComponent<viewDetail>().curPos + 1;
			
			elem.localPosition = finViewTrans[curPosId].position;
			elem.localScale = finViewTrans[curPosId].scale;
			elem.localRotation = finViewTrans[curPosId].rotation;
		}
	}
	
}
