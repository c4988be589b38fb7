using UnityEngine;

public class CraneController : Singleton<CraneController> {

	public GameObject craneObject;

	public GameObject craneBaseObject;
	
	Transform targetTransform;
	AnimationManager animManager;
	
	void Start () {
		craneObject.SetActive(false);
		// Cached once when Start runs, so the jigsaw controller must already be reachable through
		// its globals by then.
		targetTransform = Singleton<JigSawGlobals>.instance.jigSawController.targetTransform;
		animManager = gameObject.GetComponent<AnimationManager>();
	}
	
	/// <summary>
	/// Shows the crane, puts it on the target's Z and X first, and then plays moveIn.
	/// </summary>
	public void initCrane(){
		craneObject.SetActive(true);
		transform.setGlobalZ(targetTransform.position.z);
		craneBaseObject.transform.setGlobalX(targetTransform.position.x);
		animManager.playAnimation("moveIn");
	}
	
	public void hideCrane(){
		craneObject.SetActive(false);
	}
	
	/// <summary>
	/// Runs after all Update calls each frame, even while the crane is hidden, keeping this object
	/// on the target's Z and the base on its X.
	/// </summary>
	void LateUpdate () {
		if(targetTransform != null && transform != null && craneBaseObject != null){
			transform.setGlobalZ(targetTransform.position.z);
			craneBaseObject.transform.setGlobalX(targetTransform.position.x);
		}
	}
}
