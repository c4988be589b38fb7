/*
 * Builds and manages a list of GUI widgets, each paired with a content object in a dictionary
 * keyed by an id string. createElements or addElement instantiate widgets under parentObject, then
 * updateContent pushes each element's content to its widget by message, sends sizing to a scroller
 * and refreshes fonts. Removals go through updateList, and updatePosition tweens the remaining
 * widgets into rows from startPos spaced by offsetVec. Widgets are copies of guiWidget, or of
 * staticViewElements in static mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ListView : MonoBehaviour {
	public Transform				firstChild;
	public GameObject				guiWidget;
	public bool						useIntegerId;
	public bool						useStaticElements;
	public List<GameObject>			staticViewElements;
	public GameObject				scrollObject; //if this one is set, the 'scrollObject' displays the scrollbar or none if this variable is not set
	public Transform				parentObject;
	public float					tweenDuration	= 0.35f;
	public Vector3					startPos;
	public Vector3					addStartPos;
	public Vector3					offsetVec;
	public float					posUpdatePause	= 0.3f;
	public string[]					broadcastDestroyMessageToElements;
	
	private Vector3					instPos;
	/// <summary>
	/// Name of the content field read as each element's id when neither static elements nor integer
	/// ids are used; changed through setIdName.
	/// </summary>
	private string					idName			= "id";
	protected Dictionary<string ,ViewElement>	elements= new Dictionary<string ,ViewElement>();
	
	

	private void Start () {
		DiagnosticManager.StartBegin(this);
		Init();
		DiagnosticManager.StartEnd(this);
	}
	
	protected void Init () {
		if (firstChild == null) {
			// Falls back to a child named Camera, the object that hide and show toggle.
			firstChild = transform.FindChild("Camera");
		}
		if (useStaticElements == true) {
			// In static mode the prefab list itself serves as the content, so each element's
			// content is its own prefab.
			List<object> objList = hlpManager.list.genericListToObjectList<GameObject>(staticViewElements);
			createElements(objList);
		}
	}
	
	public void hide () {
		if (firstChild != null) {
			firstChild.gameObject.SetActive(false);
		}
	}
	
	public void show () {
		if (firstChild != null) {
			firstChild.gameObject.SetActive(true);
		}
	}
	
	public void setIdName (string idName) {
		this.idName = idName;
	}
	
	public bool elementsAvailable () {
		if (elements.Count > 0) {return true;}
		return false;
	}
	
	/// <summary>
	/// Loads a prefab by name from Resources/GUI, instantiates it at the origin and returns its
	/// ListView component.
	/// </summary>
	public static ListView createListView (string listType) {
		GameObject loadObj = Resources.Load("GUI/" + listType) as GameObject;
		GameObject instObj = Instantiate(loadObj, Vector3.zero, Quaternion.identity) as GameObject;
		return instObj.GetComponent<ListView>();
	}
	
	public void destroyListAfter (float time) {
		// A time of 0 means the list is never scheduled for destruction.
		if (time != 0) {
			StartCoroutine(destroyAfter(time));
		}
	}
	
	public void createElements (List<object> objects) {
		// instPos walks from startPos by offsetVec; startPos (0,0,0) and offsetVec (0,-50,0) give
		// rows at y 0, -50 and -100.
		elements.Clear ();
		instPos = startPos;
		for (int i = 0; i < objects.Count; i++) {
			createElement(i, instPos, objects[i]);
			instPos += offsetVec;
		}
		updateContent();
	}
	
	public void addElement (object content) {
		// The new element's index is the current count and it is placed at addStartPos;
		// updatePosition later tweens it into its row.
		createElement(elements.Count, addStartPos, content);
		updateContent();
	}
	
	private ViewElement createElement (int i, Vector3 pos, object content) {
		GameObject instObj;
		if (useStaticElements == false) {
			instObj = Instantiate(guiWidget, instPos, Quaternion.identity) as GameObject;
		}
		else {
			instObj = Instantiate(staticViewElements[i], instPos, Quaternion.identity) as GameObject;
		}
		
		UIPanel panel = instObj.GetComponent<UIPanel>();
		if (panel != null) {
			Destroy (panel);
		}
		
		instObj.transform.parent = parentObject;
		instObj.transform.localScale = new Vector3(1f, 1f, 1f);
		instObj.transform.localPosition = pos;
		
		ViewElement elem = new ViewElement();
		elem.widget		= instObj;
		elem.content	= content;
		
		//tag content with id
		string idName;
		// Static or integer mode uses the index as id, so the third element gets "2"; otherwise
		// the id is read from the content field named by idName.
		if (useStaticElements == true || useIntegerId == true ) {
			idName = i.ToString();
		}
		else {
			idName = SerializeManager.getStringFieldValue(this.idName, content);
		}
		
		// A duplicate id keeps the first entry; the later widget is still created and parented,
		// but the dictionary does not track it.
		if (elements.ContainsKey(idName) == false) {
			elements.Add(idName, elem);
		}

		return elem;
	}
	
	public void removeElement (string id) {
		// A missing id throws KeyNotFoundException before anything is sent.
		elements[id].widget.SendMessage("fOutAndDestroy");
		elements.Remove(id);
		updateList();
	}
	
	public void removeAllElements () {
		foreach (ViewElement element in elements.Values) {
			if(element != null) {
				element.widget.SendMessage("fOutAndDestroy");
			}
		}
		
		elements.Clear();
		updateList ();
	}
	
	public void removeAllElementsImmediate () {
		foreach (ViewElement element in elements.Values) {
			if(element != null) {
				Destroy(element.widget);
			}
		}
		
		elements.Clear();
		updateList();
	}
	
	public void hideAllElements () {
		foreach (ViewElement element in elements.Values) {
			if(element != null) {
				element.widget.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Integer ids are looked up as their decimal string, matching the keys made in integer or
	/// static mode.
	/// </summary>
	public void showElement (int id) {
		showElement(id.ToString());
	}
	
	public void showElement (string id) {
		if (elements.ContainsKey(id)) {
			elements[id].widget.SetActive(true);
		}
	}
	
	public void updateContent () {
		serializeElements();
		// The scroller gets the element count and a row height taken from offsetVec.y, e.g. 8
		// elements with offsetVec.y -50 give elementCount 8 and elementSize.y 50.
		viewScroller.scrollerData data = new viewScroller.scrollerData();
		data.elementCount = elements.Count;
		data.elementSize.y = Mathf.Abs(offsetVec.y);
		if (scrollObject != null) {
			scrollObject.SendMessage("setScrollData", data, SendMessageOptions.DontRequireReceiver);
		}
		else {
			// Without a scrollObject the data is broadcast to this object and its children;
			// neither path requires a receiver.
			gameObject.BroadcastMessage("setScrollData", data, SendMessageOptions.DontRequireReceiver);
		}
		
		if (broadcastDestroyMessageToElements != null) {
			foreach (string elementId in broadcastDestroyMessageToElements) {
				broadcastMessageToElement(elementId, "destroyObject");
			}
		}
		
		//update font styles
		langManager.instance.swapFonts();
	}
	
	public void addContent (string id, object content) {
		if (elements.ContainsKey(id)) {
			elements[id].widget.SendMessage("serializeObjects", content, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void serializeElements () {
		foreach (ViewElement element in elements.Values) {
			// The widget gets its content through serializeObjects, and every object in its
			// hierarchy gets it through setHostObject.
			element.widget.SendMessage("serializeObjects", element.content, SendMessageOptions.DontRequireReceiver);
			element.widget.BroadcastMessage("setHostObject", element.content, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void broadcastMessageToElement (string id, string functionName) {
		if (elements.ContainsKey(id)) {
			elements[id].widget.BroadcastMessage(functionName);
		}
	}
	
	
	//private functions
	private IEnumerator destroyAfter (float time) {
		// Elements are sent their fade-out message after time seconds, and the list object itself
		// is destroyed one second later.
		yield return new WaitForSeconds(time);
		removeAllElements();
		yield return new WaitForSeconds(1f);
		Destroy(gameObject);
	}
	
	private void updateList () {
		Dictionary<string ,ViewElement> newElements = new Dictionary<string, ViewElement>();
		foreach (KeyValuePair<string ,ViewElement> kvp in elements) {
			if (kvp.Value != null) {
				newElements.Add(kvp.Key, kvp.Value);
			}
		}
		elements.Clear();
		elements = newElements;
	}
	
	
	public void updatePosition () {
		int count = 0;
		foreach (ViewElement element in elements.Values) {
			// Destroyed widgets are skipped and take no row, so the rest close up: the third live
			// widget goes to startPos + 2 * offsetVec.
			if (element.widget == null) {continue;}
			element.targetPosition = startPos + offsetVec * count;
			TweenPosition.Begin(element.widget, tweenDuration, element.targetPosition).method = UITweener.Method.EaseInOut;
			count ++;
		}
	}
}
