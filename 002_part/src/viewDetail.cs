/*
 * Holds a slider view's item ID and slot; loadBaseData snapshots ID, slot, local position and
 * scale, and setBaseData restores them, sending setAlpha 1 for slot 0 and 0 for slots -1 and 1.
 */
using UnityEngine;

public class viewDetail : MonoBehaviour {
	
	public int itemID;
	public int curPos;
	
	private int baseItemID;
	private int baseCurPos;
	private Vector3 baseLocalPos;
	private Vector3 baseLocalScale;
	
	public void loadBaseData(){
		baseItemID = itemID;
		baseCurPos = curPos;
		baseLocalPos = this.transform.localPosition;
		baseLocalScale = this.transform.localScale;
	}
	
	public void setBaseData(){
		itemID = baseItemID;
		curPos = baseCurPos;
		this.transform.localPosition = baseLocalPos;
		this.transform.localScale = baseLocalScale;
		if(curPos == 0){
			gameObject.SendMessage("setAlpha", 1f);
		}
		if(curPos == -1){
			gameObject.SendMessage("setAlpha", 0f);
		}
		if(curPos == 1){
			gameObject.SendMessage("setAlpha", 0f);
		}
	}
	
	public void setLastId(int id){
		itemID = id;
	}
}
