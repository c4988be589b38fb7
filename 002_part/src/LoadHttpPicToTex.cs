/*
 * Downloads an image with the WWW class and assigns it to a UITexture, showing a LoadingWheel
 * while waiting. Start takes the URL from a global value when linkFromGlobalValues is set and
 * onStart is true, otherwise from httpLink; setPath can start another download at any time.
 */
using UnityEngine;
using System.Collections;

public class LoadHttpPicToTex : MonoBehaviour {
	public string				httpLink;
	public string				linkFromGlobalValues;
	public UITexture			uiTex;
	public LoadingWheel			loadWheel;
	public bool					onStart = true;
	
	
	private void Start () {
		DontDestroyOnLoad(this);
		if (uiTex == null) {uiTex = gameObject.GetComponent<UITexture>();}
		if (linkFromGlobalValues.notNullOrEmpty() && onStart) {
			StartCoroutine(loadPic(GlobalValueManager.getStringValue(linkFromGlobalValues)));
		} else if (httpLink.notNullOrEmpty()) {
			StartCoroutine(loadPic(httpLink));
		}
	}
	
	public void setPath (string path) {
		httpLink = path;
		StartCoroutine(loadPic(httpLink));
	}
	
	private IEnumerator loadPic (string url) {
		Debug.Log("LoadHttpPicToTex: " + url);
		if (loadWheel != null) {loadWheel.activate();}
		WWW www = new WWW(url);
		yield return www;
		// The wheel is turned off on both success and error, so it does not stay up after a
		// finished request.
		if (www.error == null) {
			uiTex.mainTexture = www.texture; 
			if (loadWheel != null) {loadWheel.deactivate();}
		} else {
			DebugManager.cBug(this, "ERROR: " + www.error);
			if (loadWheel != null) {loadWheel.deactivate();}
		}
	}
	
	
	public void setLoadingWheel (bool status) {
		if (loadWheel != null) {
			if (status == true) {
				loadWheel.activate();
			}
			else {
				loadWheel.deactivate();
			}
		}
	}
}
