// Stand-in for the NGUI UI toolkit: UIPanel, UIRoot, UIFont and UIAtlas as value holders.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// Centre x, y and size z (width), w (height) of the visible area, in the panel's local units.
	[SerializeField] Vector4 mClipRange = Vector4.zero;

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	// Marks every widget under the panel to be drawn again.
	public void Refresh()
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			w.MarkAsChanged();
	}
}

public class UIRoot : MonoBehaviour
{
	// The virtual screen height the UI is laid out for.
	public int manualHeight = 720;
}

public class UIFont : MonoBehaviour
{
	public Material material;
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
}
