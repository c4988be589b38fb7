/*
 * A UITexture that sets its material's _AlphaTex to a second texture at start and whenever
 * alphaTexture is assigned.
 */
using UnityEngine;

public class cUITexture : UITexture {
	[SerializeField][HideInInspector]
	private Texture aTexture;
	
	protected override void OnStart(){
		setAlphaTexture();
	}
	
	public Texture alphaTexture {
		get{ 
			return aTexture; 
		}
		set{
			aTexture = value;
			setAlphaTexture();
		}
	}
	
	public void setAlphaTexture(){
		Material curMaterial = material;
		
		mMat.SetTexture("_AlphaTex", alphaTexture);		
	}
}
