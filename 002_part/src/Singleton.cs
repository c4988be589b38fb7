/*
 * Gives each subclass a lazily created single instance: instance finds an existing component in
 * the scene, else instantiates the prefab at the Resources path managers/<type name>, else adds
 * the component to a new GameObject, and then calls Init.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T> {
	protected Singleton () { }

	protected static T _instance;

	protected bool initialized;

	public static T instance {
		get {
			// Unity's null check also treats a destroyed object as null, so a destroyed instance
			// is replaced on the next access.
			if (_instance == null) {
				createInstance();
			}
			return _instance;
		}
	}
	
	public static void createInstance ()
	{
		_instance = (T) FindObjectOfType (typeof(T));
		
		if (_instance == null) {
			GameObject prefab = Resources.Load("managers/"+typeof(T)) as GameObject;
			
			if (prefab != null)
			{
				GameObject newInstance = (GameObject)Instantiate(prefab);
				newInstance.name = typeof(T).ToString();
				
				// GetComponent returns null if the prefab lacks T, which leads to the error below.
				_instance = newInstance.GetComponent<T>();

			}
			else
			{
				GameObject newInstance = new GameObject(typeof(T).ToString());
				_instance = newInstance.AddComponent<T>();
			}
		}
		
		
		// Instantiate or AddComponent runs the new object's Awake, so where Awake already called
		// Init, the initialized check in that override makes this call return early.
		if (_instance)
			_instance.Init();
		else
		{
			Debug.LogError("Singleton creation of "+typeof(T).ToString()+ " failed!");
		}
	}
	
	public virtual void Init ()
	{
	}
}
