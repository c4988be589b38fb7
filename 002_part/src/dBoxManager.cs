/*
 * Creates dialog boxes from templates: Init loads every GameObject under
 * Resources/ObjectData/DialogBox into a name-keyed table. The string overloads copy a template
 * into a dBoxData object under this manager and fill host, callback and text ids; the dBoxData
 * overload then instantiates the GUI prefab, fills localized text, image and buttons, and records
 * which data object belongs to the box. Buttons call the host's callback with their id and then
 * destroyDialogBox, which removes the box and its data copy. The text category can be changed for
 * a single box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class dBoxManager : Singleton<dBoxManager> {
	
	/// <summary>
	/// Static, so loaded templates are shared by every manager instance; keys are the template
	/// object names.
	/// </summary>
	private static Dictionary<string ,GameObject>	dialogBoxTypes	= new Dictionary<string ,GameObject>();
	/// <summary>
	/// Maps each box's instance id to the data copy made for it, so destroyDialogBox can remove
	/// both; boxes made through create map to null.
	/// </summary>
	private static Dictionary<int ,GameObject>		dialogBoxData	= new Dictionary<int ,GameObject>();
	/// <summary>
	/// Most recent copy made by createDataInstance; createDialogBox(dBoxData) links it to the new
	/// box, so the copy must be made just before that call.
	/// </summary>
	private GameObject								currentDataInstance;
	
	public bool 	dontDestroyOnLoad = false;	
	public Vector3	headlinePos;
	public Vector3	textPos;
	public Vector3	imgPos;
	private static string defaultTextCategory = "dbox";
	
	
	
	//******************* vv standart functions !do not delete vv *******************
	void Start () {
		Init();
	}
	
	
	public override void Init () {
		// Returns at once after the first run, so loadContent fills the table once per instance.
		if (initialized == true) {return;}
		
		initialized = true;
		if(dontDestroyOnLoad == true) {
			DontDestroyOnLoad(this);
		}
		loadContent();
	}
	//******************* ^^ standart functions !do not delete ^^ *******************
	
	
	
	
	private void loadContent () {
		// Each asset is cast to GameObject and keyed by its name, so a box id is the template's
		// asset name.
		Object[] dBox = Resources.LoadAll("ObjectData/DialogBox");
		foreach (Object dBoxType in dBox) {
			GameObject dBoxTypeInst = dBoxType as GameObject;
			dialogBoxTypes.Add(dBoxTypeInst.name, dBoxTypeInst);
		}
	}
	
	
	/// <summary>
	/// Applies to the next createDialogBox only, because each build resets the category to "dbox"
	/// at its end.
	/// </summary>
	public void overrideDefaultTextCategory(string textCategory){
		defaultTextCategory = textCategory;
	}
	
	
	private dBoxData createDataInstance (GameObject gO) {
		GameObject dataInstance = Instantiate(gO) as GameObject;
		// The copy is parented to the manager and remembered as currentDataInstance for the box
		// built next.
		dataInstance.transform.parent = this.transform;
		currentDataInstance = dataInstance;
		return dataInstance.GetComponent<dBoxData>();
	}
	
	
	/// <summary>
	/// Returns a fresh template copy for the caller to edit before passing it to
	/// createDialogBox(dBoxData); an unknown id gives null and creates nothing.
	/// </summary>
	public dBoxData getCustomDialogBoxData(string dBoxId){
		if (dialogBoxTypes.ContainsKey(dBoxId)) {
			return createDataInstance(dialogBoxTypes[dBoxId]);
		}
		return null;
	}
	
	
	/// <summary>
	/// Shortest overload; unknown ids return null without instantiating anything, and the longer
	/// overloads add headline, text and an image path or texture.
	/// </summary>
	public GameObject createDialogBox (string dBoxId, GameObject host, string callBackFunction) {
		if (dialogBoxTypes.ContainsKey(dBoxId)) {
			dBoxData data = createDataInstance(dialogBoxTypes[dBoxId]);
			data.host = host;
			data.callBackFunction = callBackFunction;
			return createDialogBox(data);
		}
		return null;
	}
	
	public GameObject createDialogBox(string dBoxId, GameObject host, string callBackFunction, string headlineId) {
		if (dialogBoxTypes.ContainsKey(dBoxId)) {
			dBoxData data = createDataInstance(dialogBoxTypes[dBoxId]);
			data.host = host;
			data.callBackFunction = callBackFunction;
			data.headlineId = headlineId;
			return createDialogBox(data);
		}
		return null;
	}
	
	public GameObject createDialogBox(string dBoxId, GameObject host, string callBackFunction, string headlineId, string textId) {
		if (dialogBoxTypes.ContainsKey(dBoxId)) {
			dBoxData data = createDataInstance(dialogBoxTypes[dBoxId]);
			data.host = host;
			data.callBackFunction = callBackFunction;
			data.headlineId = headlineId;
			data.textId = textId;
			return createDialogBox(data);
		}
		return null;
	}
	
	public GameObject createDialogBox(string dBoxId, GameObject host, string callBackFunction, string headlineId, string textId, string imagePath) {
		if (dialogBoxTypes.ContainsKey(dBoxId)) {
			dBoxData data = createDataInstance(dialogBoxTypes[dBoxId]);
			data.host = host;
			data.callBackFunction = callBackFunction;
			data.headlineId = headlineId;
			data.textId = textId;
			data.imagePath = imagePath;
			return createDialogBox(data);
		}
		return null;
	}
	
	/// <summary>
	/// A texture passed here wins over any imagePath, because the path is only loaded when image is
	/// null.
	/// </summary>
	public GameObject createDialogBox(string dBoxId, GameObject host, string callBackFunction, string headlineId, string textId, Texture2D image) {
		if (dialogBoxTypes.ContainsKey(dBoxId)) {
			dBoxData data = createDataInstance(dialogBoxTypes[dBoxId]);
			data.host = host;
			data.callBackFunction = callBackFunction;
			data.headlineId = headlineId;
			data.textId = textId;
			data.image = image;
			return createDialogBox(data);
		}
		return null;
	}
	
	
	
	
	
	public GameObject createDialogBox (dBoxData data) {
		// Preset positions from this manager overwrite whatever positions the data carried.
		if (data.usePositionPreset == true) {
			data.headlinePos	= headlinePos;
			data.textPos		= textPos;
			data.imgPos			= imgPos;
		}
		// The GUI prefab is found by boxType under Resources/GUI and must carry a UIRoot and the
		// Camera/Anchor/Panel children looked up below.
		GameObject dialogBoxInstance = Instantiate(Resources.Load("GUI/" + data.boxType)) as GameObject;
		// Links the box to its data copy, or to null when built through create.
		dialogBoxData.AddOrUpdate(dialogBoxInstance.GetInstanceID(), currentDataInstance);
		float resizer = dialogBoxInstance.GetComponent<UIRoot>().manualHeight;
		Transform mainPanel		= dialogBoxInstance.transform.Find("Camera/Anchor/Panel");
		Transform headlineLabel	= dialogBoxInstance.transform.Find("Camera/Anchor/Panel/Label_headline");
		Transform textLabel		= dialogBoxInstance.transform.Find("Camera/Anchor/Panel/Label_txt");
		Transform background	= dialogBoxInstance.transform.Find("Camera/Anchor/Panel/bg");
		Transform imgHolder		= dialogBoxInstance.transform.Find("Camera/Anchor/Panel/img");
		Transform btnRoot1		= dialogBoxInstance.transform.Find("Camera/Anchor/Panel/btn_mode_1");
		Transform btnRoot2		= dialogBoxInstance.transform.Find("Camera/Anchor/Panel/btn_mode_2");
		Transform	btnRoot3		= dialogBoxInstance.transform.Find("Camera/Anchor/Panel/btn_mode_3");
		
		// Some prefabs keep the headline under Anchor2/Panel2 instead.
		if(headlineLabel == null){
			headlineLabel	= dialogBoxInstance.transform.Find("Camera/Anchor2/Panel2/Label_headline");
		}
		
		Transform btn_root = null;
		// Next wires btn_mode_1, AcceptCancel btn_mode_2, Rate btn_mode_3, and None wires no
		// buttons.
		switch(data.btnMode){
			case CustomDataType.dBoxButtonType.None:
				btn_root = null;
			break;
			case CustomDataType.dBoxButtonType.Next:
				btn_root = btnRoot1;
			break;
			case CustomDataType.dBoxButtonType.AcceptCancel:
				btn_root = btnRoot2;
			break;
			case CustomDataType.dBoxButtonType.Rate:
				btn_root = btnRoot3;
				break;
		}
		if (btn_root != null) {
			// Each child button gets two actions in order: first the host's callback with the
			// button's btnID as its int parameter, then destroyDialogBox on this manager with the
			// box as its GameObject parameter. Every child must carry a cButton.
			foreach (Transform btn in btn_root) {
				forwardFuncDef fDef = new forwardFuncDef();
				fDef.name				= data.callBackFunction;
				fDef.targets			= new GameObject[1];
				fDef.targets[0]			= data.host;
				fDef.paramInt			= new int[1];
				fDef.paramInt[0]		= btn.gameObject.GetComponent<cButton>().btnID;
				btn.gameObject.GetComponent<cButton>().uiFunctions.Add(fDef);
				forwardFuncDef fDef1 = new forwardFuncDef();
				fDef1.name				= "destroyDialogBox";
				fDef1.targets			= new GameObject[1];
				fDef1.targets[0]		= this.gameObject;
				fDef1.paramGameObj		= new GameObject[1];
				fDef1.paramGameObj[0]	= dialogBoxInstance;
				btn.gameObject.GetComponent<cButton>().uiFunctions.Add(fDef1);
			}
		}
		//set dimensions
		mainPanel.localScale = data.winSize;
		// Text is fetched from the current category, placeholders are replaced, then it is
		// optionally placed, aligned and given a depth from textPos.z; textScale.x scales it
		// uniformly.
		if (data.textId.notNullOrEmpty()) {
			data.text = replaceText(langManager.instance.getText(defaultTextCategory, data.textId));
			textLabel.GetComponent<UILabel>().text = data.text;
			if (data.ignorePosition == false) {posItem(textLabel, data.textPos, resizer, background, data.winSize);}
			if (data.ignoreAlignment == false) {textLabel.GetComponent<UILabel>().pivot = (UIWidget.Pivot)data.textAlign;}
			if (data.ignorePosition == false) {textLabel.GetComponent<UIWidget>().depth = (int)data.textPos.z;}
			textLabel.localScale *= data.textScale.x;
		}
		// The headline goes through the same steps as the text, with its own position, alignment
		// and scale.
		if (data.headlineId.notNullOrEmpty()) {
			data.headline = replaceText(langManager.instance.getText(defaultTextCategory, data.headlineId));
			headlineLabel.GetComponent<UILabel>().text = data.headline;
			if (data.ignorePosition == false) {posItem(headlineLabel, data.headlinePos, resizer, background, data.winSize);}
			if (data.ignoreAlignment == false) {headlineLabel.GetComponent<UILabel>().pivot = (UIWidget.Pivot)data.headlineAlign;}
			if (data.ignorePosition == false) {headlineLabel.GetComponent<UIWidget>().depth = (int)data.headlinePos.z;}
			headlineLabel.localScale *= data.headlineScale.x;
		}
		if (data.image == null && data.imagePath.notNullOrEmpty()) {
			data.image = Resources.Load(data.imagePath, typeof(Texture2D)) as Texture2D;
		}
		// Without an image, the holder's UITexture is only disabled, so the slot shows nothing.
		if (data.image == null) {
			if(imgHolder) {
				UITexture uiTex = imgHolder.GetComponent<UITexture>();
				if(uiTex) {
					uiTex.enabled = false;
				}
			}
		}
		else {
			//modify texture
			Material newMat = new Material(imgHolder.GetComponent<UITexture>().material);
			newMat.mainTexture = data.image;
			imgHolder.GetComponent<UITexture>().material = newMat;
			
			// imgPos.z sets both the widget depth and the transform's z.
			if (data.ignorePosition == false) {posItem(imgHolder, data.imgPos, resizer, background, data.winSize); imgHolder.GetComponent<UIWidget>().depth = (int)data.imgPos.z; imgHolder.transform.setZ(data.imgPos.z);}	
			if (data.ignoreAlignment == false) {imgHolder.GetComponent<UITexture>().pivot = (UIWidget.Pivot)data.imgAlign;}
			imgHolder.localScale = hlpManager.image.setImageSize(data.imgScale, data.image);
		}
		
		// Pop-up boxes start at zero scale and grow over 0.35 s with ease-out; the tween ends at
		// Vector3.one, replacing the winSize scale set earlier.
		if (data.popUp == true) {
			mainPanel.localScale = Vector3.zero;
			TweenScale.Begin(mainPanel.gameObject, 0.35f, Vector3.one).method = UITweener.Method.EaseOut;
		}
		// Only the group for the chosen mode stays active; groups absent from the prefab are
		// skipped.
		switch(data.btnMode){
			case CustomDataType.dBoxButtonType.None:
				if(btnRoot1) {btnRoot1.gameObject.SetActive(false);}
				if(btnRoot2) {btnRoot2.gameObject.SetActive(false);}
				if(btnRoot3) {btnRoot3.gameObject.SetActive(false);}
			break;
			case CustomDataType.dBoxButtonType.Next:
				if(btnRoot1) {btnRoot1.gameObject.SetActive(true);}
				if(btnRoot2) {btnRoot2.gameObject.SetActive(false);}
				if(btnRoot3) {btnRoot3.gameObject.SetActive(false);}
			break;
			case CustomDataType.dBoxButtonType.AcceptCancel:
				if(btnRoot1) {btnRoot1.gameObject.SetActive(false);}
				if(btnRoot2) {btnRoot2.gameObject.SetActive(true);}
				if(btnRoot3) {btnRoot3.gameObject.SetActive(false);}
			break;
			case CustomDataType.dBoxButtonType.Rate:
				if(btnRoot1) {btnRoot1.gameObject.SetActive(false);}
				if(btnRoot2) {btnRoot2.gameObject.SetActive(false);}
				if(btnRoot3) {btnRoot3.gameObject.SetActive(true);}
				break;
		}
		//set default category back
		defaultTextCategory = "dbox";
		
		//refresh fonts
		langManager.instance.swapFonts();
		return dialogBoxInstance;
	}
	/// <summary>
	/// For data made with new (dBoxCreate), not from a template: the box then owns no data object.
	/// </summary>
	public static GameObject create (dBoxData data, string callBackFunction) {
		data.callBackFunction = callBackFunction;
		// Without this, the box would be linked to the last template copy, and closing it would
		// destroy that copy.
		instance.currentDataInstance = null;
		return instance.createDialogBox(data);
	}
	/// <summary>
	/// Fills the values of dBoxData.textReplacer into their placeholders, e.g. "[coin]".
	/// </summary>
	private static string replaceText (string text) {
		// Each key is replaced everywhere in the text by its value, e.g. "You have [coin]" with
		// [coin] mapped to "5" becomes "You have 5".
		foreach (DictionaryEntry entry in dBoxData.textReplacer) {
			text = text.Replace(entry.Key.ToString(), entry.Value.ToString());
		}
		return text;
	}
	/// <summary>
	/// Maps 0..1 to -1..1 across half the bg size, then multiplies by winSize. Example: bg x 400
	/// gives width 200, and posValue.x 0.75 gives (1.5-1)*200 = 100. Z is always -0.01.
	/// </summary>
	private static void posItem (Transform widgetToPos, Vector3 posValue, float UIResizer, Transform bg, Vector3 winSize) {
		// Y follows the same rule with the bg height, so posValue.y 0.5 lands on the centre line.
		float width  = bg.localScale.x / 2;
		float height = bg.localScale.y / 2;
		float posX = (posValue.x / .5f - 1f) * width;
		float posY = (posValue.y / .5f - 1f) * height;
		widgetToPos.localPosition = new Vector3(posX * winSize.x, posY * winSize.y, -0.01f);
	}
	
	
	/// <summary>
	/// Reached as a button's second action; the recorded data copy is destroyed first, then the box
	/// itself, and a null or destroyed box does nothing.
	/// </summary>
	public void destroyDialogBox (forwardFuncDef param) {
		GameObject targetToDestroy = param.paramGameObj[0];
		if (targetToDestroy != null) {
			if (dialogBoxData.ContainsKey(targetToDestroy.GetInstanceID())) {
				Destroy(dialogBoxData[targetToDestroy.GetInstanceID()]);
				dialogBoxData.Remove(targetToDestroy.GetInstanceID());
			}
			Destroy(targetToDestroy);
		}
	}
}


/// <summary>
/// Describes one forwarded call: a function name, the objects it goes to and typed parameter
/// arrays; createDialogBox fills name, targets and either paramInt or paramGameObj.
/// </summary>
[System.Serializable]
public class forwardFuncDef{
	public string			name;		//name of the function
	public GameObject[]		targets;	//objects the function is called on
	public string[]			fillTargetsByTag;	//tags of the objects the function is called on
	public int[]			paramInt;	//for functions needing params, use this
	public float[]			paramFloat;	//for functions needing float params, use this
	public string[]			paramString;//for functions needing params, use this
	public GameObject[]		paramGameObj;//for functions needing params, use this
	public bool[]			paramBool;//for functions needing params, use this
}
