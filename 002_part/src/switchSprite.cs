/*
 * Picks a UISlicedSprite's sprite name from sprites by index, optionally at Start from
 * startWithIndex; setSpriteByIndex ignores indexes at or past the list's end.
 */
using UnityEngine;

public class switchSprite : MonoBehaviour {
	
	public UISlicedSprite UI;
	public string[] sprites;
	public bool useStartWithIndex;
	public int startWithIndex;
	
	void Start () {
		if (UI == null) {
			UI = GetComponent<UISlicedSprite>();	
		}
		
		if (UI != null && useStartWithIndex) {
			UI.spriteName = sprites[startWithIndex];
		}
	}
	
	public void setSpriteByIndex(int index){
		if(sprites.Length > index){
			UI.spriteName = sprites[index];
	    }
	}
}
