using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using P31RestKit;

/// <summary>
/// Overworks a specified text asset with prefabs.
/// </summary>
public class CreateFormattedPage : MonoBehaviour
{
	/// <summary>
	/// Sets if the page should be loaded in OnEnable or with the CreatePage() call
	/// </summary>
	public bool createOnStart;
	/// <summary>
	/// Where to create the Prefabs
	/// </summary>
	public GameObject parent;
	/// <summary>
	/// Identifier of the key to read page-content from
	/// </summary>
	public sources source;
	/// <summary>
	/// Identifier of the category to read the page-content from
	/// </summary>
	public string langManagerCategory;
	/// <summary>
	/// subCategory to read... e.g. Identify categroy, subCategory, entryNo
	/// </summary>
	public string globalValuesKey;
	/// <summary>
	/// Which Prefabs with key to create
	/// </summary>
	public FormattedPart[] formattedParts;
	/// <summary>
	/// Set true to swap the Font on thecreate id finished
	/// </summary>
	public bool langManagerSwapFontOnFinish;
	/// <summary>
	/// true if the created content should be scrollable
	/// </summary>
	public bool scrollable;
	public viewScroller scrollController;

	private string[] downloadetStrings;

	private List<GameObject> gameObjectList = new List<GameObject>();
	private Dictionary<string, string> globalValuesContent = new Dictionary<string, string>();
	private Vector3 lastPos;
	
	#region Generated Engine Methods
	
	/// <summary>
	/// State is reset on every enable because OnDisable destroys all created parts.
	/// </summary>
	void OnEnable()
	{
		gameObjectList.Clear();
		lastPos = new Vector3(0, 0, 0);
		//Set default creation place if nothing is set
		if (parent == null)
		{
			parent = gameObject;
		}

		//check which datasource is chosen
		if (source == sources.GLOBALVALUES) //Read from GobalValues
		{
			// The stored value holds one block per language separated by '|', indexed by the
			// language id; e.g. "a|b|c" with language id 2 picks "c".
			this.downloadetStrings = GlobalValueManager.getStringValue(this.globalValuesKey).Split( new char[]{ '|'} );
			if(langManager.getLangID() < this.downloadetStrings.Length)
			{
				this.globalValuesContent = hlpManager.list.createDictionaryFromString(this.downloadetStrings[langManager.getLangID()]);
			}
			else
			{
				// Falls back to block 1 when the language has no block, or to the only block.
				this.globalValuesContent = hlpManager.list.createDictionaryFromString(this.downloadetStrings[Mathf.Min(1, this.downloadetStrings.Length - 1)]);
			}
			// An empty dictionary skips creation, so an empty download leaves the page blank.
			if (createOnStart && this.globalValuesContent.Count != 0)
			{
				createPage();
			}
		}
		else
		{
			if (createOnStart && formattedParts.Length != 0 && parent != null)
				createPage();
		
		}
	}
	
	void OnDisable()
	{
		if (gameObjectList != null)
		{
			foreach (GameObject go in gameObjectList)
			{
				if (go != null)
					Destroy(go);
			}
		}
	}
	
	#endregion
	
	#region Public Methods

	/// <summary>
	/// Lays out one object per entry and part, top to bottom, with lastPos.y moving further
	/// negative after each one; the final lastPos.y is the total page height.
	/// </summary>
	public void createPage()
	{
		GameObject template;
		GameObject partObject;

		//Check which create-Method is taken
		if (source == sources.LANGMANAGER) //Read from Langmanager
		{
			DebugManager.cBug(this, "CreateFormattedPage: createPage() from Langmanager: '" + this.langManagerCategory + "'");
			// Entries are addressed by their index as the sub key, so entries are expected to be
			// numbered from 0 without gaps.
			for (int i = 0; i < Singleton<langManager>.instance.getEntryCountByCat(this.langManagerCategory); i++)//iterate through all entries of given langmangercategory
			{
				for (int partNr = 0; partNr < formattedParts.Length; partNr++) //iterate through the formatting parts
				{
					// The text "null" marks an entry that has no value for this part, and that
					// part is then skipped.
					if (Singleton<langManager>.instance.getText(langManagerCategory, formattedParts[partNr].langManagerName, i.ToString()) != "null") //check if an entry has to be created
					{
						template = Resources.Load(formattedParts[partNr].ressourcePath) as GameObject; //load template
						partObject = Instantiate(template) as GameObject; //instantiate template
						gameObjectList.Add(partObject);
						partObject.transform.parent = parent.transform;
						partObject.layer = parent.layer;
						partObject.transform.localScale = partObject.transform.localScale * formattedParts[partNr].scaleMult;
						partObject.transform.localPosition = lastPos; //set absolutly position
						// Each part starts paddingTop below the bottom of the previous one; e.g. a
						// previous bottom of -40 with paddingTop 10 places the part at -50.
						partObject.transform.localPosition = new Vector3(partObject.transform.localPosition.x, (partObject.transform.localPosition.y - formattedParts[partNr].paddingTop), partObject.transform.localPosition.z); // move a little down by "pad" pixels
						lastPos = partObject.transform.localPosition;
						//Check what content the part to create has
						if (formattedParts[partNr].type == PartTypes.Text)
						{
							partObject.GetComponent<UILabel>().text = Singleton<langManager>.instance.getText(this.langManagerCategory, formattedParts[partNr].langManagerName, i.ToString());
							// Label height in parent units is its relative size times its scale;
							// e.g. 3 lines at scale 20 move the cursor down 60.
							lastPos.y = lastPos.y - (partObject.GetComponent<UILabel>().relativeSize.y * partObject.GetComponent<UILabel>().transform.localScale.y);
						}
						if (formattedParts[partNr].type == PartTypes.Image)
						{
							partObject.GetComponent<LoadHttpPicToTex>().setPath(Singleton<langManager>.instance.getText(this.langManagerCategory, formattedParts[partNr].langManagerName, i.ToString()));
							// Image height is taken from the object's scale alone, so the
							// template's scale must match the displayed size.
							lastPos.y = lastPos.y - partObject.transform.localScale.y;
						}
						if (formattedParts[partNr].type == PartTypes.Link)
						{
							// The NGUI color tag tints the link text and "[-]" ends the tint.
							partObject.GetComponent<UILabel>().text = "[244f84]" + Singleton<langManager>.instance.getText(this.langManagerCategory, formattedParts[partNr].langManagerName, i.ToString()) + "[-]";
							partObject.GetComponent<BoxCollider>().center = new Vector3(8, -0.5f, 0);
							partObject.GetComponent<BoxCollider>().size = new Vector3(22, 2, 1);
							lastPos.y = lastPos.y - (partObject.GetComponent<UILabel>().relativeSize.y * partObject.GetComponent<UILabel>().transform.localScale.y);
							partObject.GetComponent<cButton>().loadWebPage = Singleton<langManager>.instance.getText(this.langManagerCategory, formattedParts[partNr].langManagerName, i.ToString());
						}
					}
				}
			}
		}
		else //Read from Dict
		{
			DebugManager.cBug(this, "CreateFormattedPage: createPage() from Dict");
			// Loops once per dictionary entry, which assumes each entry index has exactly one key
			// per part; with several parts, later indexes only return "null".
			for (int i = 0; i < globalValuesContent.Count; i++)//iterate through all entries of given langmangercategory
			{
				for (int partNr = 0; partNr < formattedParts.Length; partNr++) //iterate through the formatting parts
				{
					if (getText(formattedParts[partNr].langManagerName, i.ToString()) != "null") //check if an entry has to be created
					{
						template = Resources.Load(formattedParts[partNr].ressourcePath) as GameObject; //load template
						partObject = Instantiate(template) as GameObject; //instantiate template
						gameObjectList.Add(partObject);
						partObject.transform.parent = parent.transform;
						partObject.layer = parent.layer;
						partObject.transform.localScale = partObject.transform.localScale * formattedParts[partNr].scaleMult;
						partObject.transform.localPosition = lastPos; //set absolutly position
						partObject.transform.localPosition = new Vector3(partObject.transform.localPosition.x, (partObject.transform.localPosition.y - formattedParts[partNr].paddingTop), partObject.transform.localPosition.z); // move a little down by "pad" pixels
						lastPos = partObject.transform.localPosition;
						if (formattedParts[partNr].type == PartTypes.Text)
						{
							partObject.GetComponent<UILabel>().text = getText(formattedParts[partNr].langManagerName, i.ToString());
							lastPos.y = lastPos.y - (partObject.GetComponent<UILabel>().relativeSize.y * partObject.GetComponent<UILabel>().transform.localScale.y);
						}
						if (formattedParts[partNr].type == PartTypes.Image)
						{
							partObject.GetComponent<LoadHttpPicToTex>().setPath(getText(formattedParts[partNr].langManagerName, i.ToString()));
							lastPos.y = lastPos.y - partObject.transform.localScale.y;
						}
						if (formattedParts[partNr].type == PartTypes.Link)
						{
							partObject.GetComponent<UILabel>().text = "[244f84]" + getText(formattedParts[partNr].langManagerName, i.ToString()) + "[-]";
							partObject.GetComponent<BoxCollider>().center = new Vector3(8, -0.5f, 0);
							partObject.GetComponent<BoxCollider>().size = new Vector3(22, 2, 1);
							lastPos.y = lastPos.y - (partObject.GetComponent<UILabel>().relativeSize.y * partObject.GetComponent<UILabel>().transform.localScale.y);
							partObject.GetComponent<cButton>().loadWebPage = getText(formattedParts[partNr].langManagerName, i.ToString());
						}
					}
				}
			}
		}

		//Check if font chould be reloaded
		if (langManagerSwapFontOnFinish)
		{
			Singleton<langManager>.instance.swapFonts();
		}
		if (scrollable && scrollController != null)
		{
			// The scroller takes a positive height, so the negative cursor is flipped; e.g.
			// lastPos.y -350 gives a height of 350.
			scrollController.setUnionSize(new Vector2(0, lastPos.y * -1));
			Debug.Log("Y size: " + lastPos.y);
		}

		Debug.Log("CreateFormattedPage: '" + gameObjectList.Count + "' elements");
	}

	#endregion
	
	#region Private methods
	/// <summary>
	/// Dictionary keys take the form "part_index", e.g. "title_0"; a missing key returns the text
	/// "null", which the callers treat as "skip".
	/// </summary>
	private string getText(string key, string subKey)
	{
		string tag = key + "_" + subKey;

		if(this.globalValuesContent.ContainsKey(tag))
		{
			return(this.globalValuesContent[tag]);
		}
		else
		{
			return("null");
		}
	}
	#endregion
	
	[Serializable]
	public class FormattedPart
	{
		public PartTypes type;
		public string langManagerName;
		public string ressourcePath;
		public float paddingTop;
		public float scaleMult;
	}

	public enum PartTypes
	{
		Text,
		Image,
		Link
	};

	public enum sources
	{
		LANGMANAGER,
		GLOBALVALUES
	};
}
