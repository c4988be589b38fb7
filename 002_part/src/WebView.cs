/*
 * Singleton that shows a web view underlay and runs a callback when it closes. showWebView stores
 * the close callback and replaces the underlay with a new instance of the GUI/WebViewLayer prefab.
 * closeWebView destroys the underlay, sends the callback to its host, frees unused assets and
 * clears the callback.
 */
using UnityEngine;

public class WebView : Singleton<WebView>{

	private GameObject underLay;
	private GameObject closeHost;
	private string closeFunction;
	private bool broadcast;


	void Awake(){
		Init();
	}
	
	public override void Init(){
		if (initialized) return;
		
		initialized = true;
	}

	public void showWebView(string url, GameObject hostClose, string functionClose, bool broadCastClose){
		Debug.Log("WebView showWebView: '"+url+"'");
		
		// An empty url leaves the earlier callback and underlay as they were.
		if (url.notNullOrEmpty()){
			closeHost = hostClose;
			closeFunction = functionClose;
			broadcast = broadCastClose;
	
			GameObject underLayPrefab = Resources.Load("GUI/WebViewLayer") as GameObject;
			// Destroying the old layer first keeps at most one underlay from this singleton.
			Destroy(underLay);
			underLay = Instantiate(underLayPrefab) as GameObject;
			Rect webViewSize = lodInfo.getWebViewSize();

		}
	}
	
	public void closeWebView(){
		Debug.Log("WebView: 'CloseWebView'");
		Destroy(underLay);
		// The message goes out only when both host and function are set. BroadcastMessage also
		// reaches the host's children. DontRequireReceiver avoids an error when no receiver has
		// the method.
		if (closeHost != null && closeFunction.notNullOrEmpty()){
			if (broadcast){
				closeHost.BroadcastMessage(closeFunction, SendMessageOptions.DontRequireReceiver);
			}else{
				closeHost.SendMessage(closeFunction, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// This runs after the underlay is destroyed, so the assets it held can be released.
		Resources.UnloadUnusedAssets ();
		System.GC.Collect();
		closeHost = null;
		closeFunction = string.Empty;
	}
}
