/*
 * Exposes a UITexture field and a setTex method that takes a path.
 */
using UnityEngine;

public class LoadAssetBundlePicToTex : MonoBehaviour {
	public UITexture	tex;
	
	public void setTex(string path) {
	}
}
