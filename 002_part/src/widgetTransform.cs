/*
 * Adjusts a UI element at Start for the device screen ratio reported by lodInfo. When that ratio
 * matches the configured one, position and scale offsets are added and initScale is sent.
 * Optionally, the scale is multiplied by the device ratio over a reference ratio (screenRatio if
 * set, else the texture's aspect), then clamped.
 */
using System.Xml.Serialization;
using UnityEngine;

public class widgetTransform : MonoBehaviour 
{
	public bool isiPad = false;
	public bool scaleByScreenRatio;
	public Vector2 screenRatio;
	public Vector3 positionOffset;
	public Vector3 scaleOffset;
	public Vector2 clampScaleFactor = new Vector2(0f, 2f);
	
	private void Start()
	{
		//init values
		float appRatio = screenRatio.x/screenRatio.y;
		lodInfo.init();
		
		//apply custom offset if supported
		if(Mathf.Approximately(appRatio,lodInfo.getScreenRatio()))
		{
			this.transform.localPosition += positionOffset;
			this.transform.localScale += scaleOffset;
			this.gameObject.SendMessage("initScale", SendMessageOptions.DontRequireReceiver);
		}
		
		//scale it by the screen ratio
		if(scaleByScreenRatio)
		{
			UITexture comp = this.GetComponent<UITexture>();
			Texture tex = comp.material.mainTexture;
			float width = tex.width;
			float height = tex.height;
			
			float texRatio = width/height;
			if(screenRatio.x != 0) texRatio = screenRatio.x/screenRatio.y;
			// For example, a device ratio of 1.5 against a reference of 4:3 (1.333) gives 1.125,
			// which is then clamped to clampScaleFactor.
			float newScale = lodInfo.getScreenRatio()/texRatio;
			
			//clamp the result value
			newScale = Mathf.Clamp(newScale,clampScaleFactor.x,clampScaleFactor.y);
			
			this.transform.localScale *=newScale;
		}
	}

}
