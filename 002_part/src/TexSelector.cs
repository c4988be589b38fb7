/*
 * Sets a UITexture's main texture by index from textures, finding the UITexture on this object
 * when none is assigned.
 */
using UnityEngine;

public class TexSelector : MonoBehaviour {
	
	public UITexture uiTex;
	public Texture2D[] textures;
	
	void Awake(){
		if(uiTex == null){
			uiTex = gameObject.GetComponent<UITexture>();
		}
	}
	
	public void setByIndex(int index){
		if(uiTex != null && textures.Length > 0 && index < textures.Length){
			uiTex.mainTexture = textures[index];
		} else {
			DebugManager.cBugError(this, "ERROR");
		}
	}
}
