// Stand-in for the NGUI UI toolkit: UICamera, the event source. There is no screen to hit-test,
// so the program taps and drags objects by name through UICamera.tap / UICamera.drag.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static GameObject mSelected;

	// Changing the selection sends OnSelect(false) to the old object and OnSelect(true) to the new one.
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	// A touch reaches an active object whose collider (if it has one) is enabled; scripts turn a
	// button's collider off to make it untouchable.
	public static bool touchable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider c = go.GetComponent<Collider>();
		return c == null || c.enabled;
	}

	// What a finger tapping the object sends; false when the object cannot be touched.
	public static bool tap(GameObject go)
	{
		if (!touchable(go)) return false;
		Notify(go, "OnPress", true);
		selectedObject = go;
		Notify(go, "OnPress", false);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// What a finger pressing the object, moving by delta pixels and lifting sends.
	public static bool drag(GameObject go, Vector2 delta)
	{
		if (!touchable(go)) return false;
		Notify(go, "OnPress", true);
		Notify(go, "OnDrag", delta);
		Notify(go, "OnPress", false);
		return true;
	}
}
