/*
 * Adapts a GameObject to the device's level of detail. From each per-detail array it picks the
 * entry at lodInfo.getRenderDetail(array length): materials, meshes, destroy flags, atlas sizes,
 * UI textures and a batching-break tint. The glow script is destroyed when lodInfo reports no
 * glow. A manager with an id only registers itself in the static lodManagers table. A manager with
 * getDataFromId applies the registered manager's settings to its own GameObject, so the
 * registering object must awake first.
 */
using UnityEngine;
using System.Collections.Generic;

public class lodManager : MonoBehaviour {
	public bool destroySelf = true;
	public string id;
	public string getDataFromId;
	
	public string applyOnlyIfChildNameIs;
	
	public MonoBehaviour destroyScript;
	public MonoBehaviour glowScript;
	public MeshRenderer meshRenderer;
	
	public bool applyMaterialToChildren;
	
	public Material[] lodMaterials;
	public int[] destroyByDevice;
	public int[] loadAtlasByDevice;
	public Mesh[] lodMeshes;
	public string[] uiTexture;
	public bool[] breakBatching;
	
	private GameObject currentGameObject;
	public static Dictionary<string, lodManager> lodManagers = new Dictionary<string, lodManager>();
	
	void Awake () {
		lodInfo.init();
		
		DiagnosticManager.AwakeBegin(this);
		
		if(id.notNullOrEmpty()) { lodManagers.AddOrUpdate<string,lodManager>(id,this); return; }
		else if (getDataFromId.notNullOrEmpty()) { lodManagers[getDataFromId].Init(this.gameObject); return; }
		else {
			currentGameObject = this.gameObject;
			Init();
		}
		
		DiagnosticManager.AwakeEnd(this);
	}
	
	private void Init(GameObject gObj) {
		this.currentGameObject = gObj;
		// This sets the meshRenderer field of the registered source manager, so that shared
		// manager keeps the renderer of the last object it was applied to.
		this.meshRenderer = gObj.renderer as MeshRenderer;
		Init();
	}
	
	private void Init() {
		
		if(lodMaterials.Length > 0) {
			
			if(applyMaterialToChildren) {
				var childrenRender = currentGameObject.GetComponentsInChildren<MeshRenderer>();
				foreach(MeshRenderer renderer in childrenRender) {
					if(renderer && renderer.enabled) {
						// With applyOnlyIfChildNameIs set, only enabled child renderers with
						// exactly that name get the material. Each of them receives its own
						// material instance.
						if(applyOnlyIfChildNameIs.notNullOrEmpty() && applyOnlyIfChildNameIs != renderer.gameObject.name) { continue; }
						renderer.material = lodMaterials[lodInfo.getRenderDetail(lodMaterials.Length)];
					}
				}
				
			} else {
				if(meshRenderer == null) { meshRenderer = this.renderer as MeshRenderer; }
				if(meshRenderer) {
					
					// sharedMaterial replaces the material asset without creating a per-renderer
					// copy, unlike the .material assignment used for children.
					meshRenderer.sharedMaterial = lodMaterials[lodInfo.getRenderDetail(lodMaterials.Length)];
				}
			}
		}
		
		if(lodMeshes.Length > 0) {
			MeshFilter mF = currentGameObject.GetComponent<MeshFilter>();
			mF.sharedMesh = lodMeshes[lodInfo.getRenderDetail(lodMeshes.Length)];
		}
		
		// A value of 1 in destroyByDevice at this detail level removes destroyScript and, when
		// destroySelf is set, the whole object.
		if ( destroyByDevice.Length>0 && destroyByDevice[lodInfo.getRenderDetail(destroyByDevice.Length)] == 1){
			
			if ( destroyScript ) { 
				Destroy (destroyScript); 
			}
			
			if(destroySelf) { Destroy (currentGameObject); }
		
		}
		
		if(loadAtlasByDevice.Length > 0) {
			int atlasKb = loadAtlasByDevice[lodInfo.getRenderDetail(loadAtlasByDevice.Length)];
			if(atlasKb > 0) {
				var sprites = this.GetComponentsInChildren<UISlicedSprite>();
				foreach(UISlicedSprite sprite in sprites) {
					string atlasName = sprite.atlas.name;
					// Example: atlas "Main" with atlasKb 512 loads the resource
					// "GUI/atlas/Main/Main_512k". A missing asset keeps the current atlas.
					GameObject atlasToLoad = Resources.Load("GUI/atlas/" + atlasName + "/" + atlasName + "_" + atlasKb + "k", typeof(GameObject)) as GameObject;
					if(atlasToLoad != null) {
						sprite.atlas = atlasToLoad.GetComponent<UIAtlas>();
					}
				}
			}
		}
		
		if(uiTexture.Length > 0) {
			UITexture uiT = this.GetComponent<UITexture>();
			string texToLoad = uiTexture[lodInfo.getRenderDetail(uiTexture.Length)];
			Texture2D tex = Resources.Load(texToLoad) as Texture2D;
			uiT.material.mainTexture = tex;
			Resources.UnloadUnusedAssets();
		}
		
		
		if(breakBatching.Length > 0 && breakBatching[lodInfo.getRenderDetail(breakBatching.Length)] && this.renderer) {
			// Lowering red by 0.001 gives this renderer its own slightly different material, so it
			// no longer batches with the others.
			this.renderer.material.color = new Color(	this.renderer.material.color.r - 0.001f,
														this.renderer.material.color.g,
														this.renderer.material.color.b,
														this.renderer.material.color.a);
		}
		
		if(!lodInfo.isGlow()) { Destroy(glowScript); }
	}
}
