using UnityEngine;
using System.Collections;

/// <summary>
/// What one dialog box shows: set on the templates in ObjectData/DialogBox, cloned and filled by
/// dBoxManager. Positions are fractions of the box (z is the depth), alignments are
/// UIWidget.Pivot values.
/// </summary>
public class dBoxData : MonoBehaviour {
	
	/// <summary>
	/// Values for placeholders in box texts, e.g. "[coin]" or "[reward]".
	/// </summary>
	public static Hashtable textReplacer = new Hashtable();
	
	public GameObject host;
	public GameObject parent;
	public string callBackFunction = string.Empty;
	
	public string headlineId = string.Empty;
	public string textId = string.Empty;
	public string imagePath = string.Empty;
	public string headline = string.Empty;
	public string text = string.Empty;
	/// <summary>
	/// Name of the box prefab under Resources/GUI.
	/// </summary>
	public string boxType = "stdBox";
	public Texture2D image;
	public CustomDataType.dBoxButtonType btnMode;
	
	public Vector3 winSize = Vector3.one;
	public Vector3 headlinePos;
	public Vector3 textPos;
	public Vector3 imgPos;
	public Vector3 headlineScale = Vector3.one;
	public Vector3 textScale = Vector3.one;
	public Vector3 imgScale = Vector3.one;
	public int headlineAlign = (int)UIWidget.Pivot.Center;
	public int textAlign = (int)UIWidget.Pivot.Center;
	public int imgAlign = (int)UIWidget.Pivot.Center;
	
	public bool usePositionPreset;
	public bool ignorePosition;
	public bool ignoreAlignment;
	public bool popUp;
	public bool internetRequired;
}
