/*
 * Holds the current language index and the translation text for UILabel labels, and restyles
 * labels when the language changes. Init builds dictionaries from the Inspector arrays, restores
 * or picks the language, and loads each text asset's file for that index. changeLanguage and
 * setLangByEntity store the new index in PlayerPrefs, reload text, raise languageDidChangeEvent,
 * then update button label text and all label fonts. Transformation exceptions move and scale
 * named labels per language, relative to their first recorded position and scale. languageID is
 * static, so all instances share one language.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class langManager : Singleton<langManager>
{
	/// <summary>
	/// Indices into insertLanguageOptions, as returned by getLangID.
	/// </summary>
	public enum LANGUAGE
	{
		DE,
		EN,
		FR,
		DESTENS
	}

	[Serializable]
	public class LanguagesClass:System.Object
	{
		/// <summary>
		/// Suffix used in font file names and matched by setLangByEntity. setDefaultLang looks up
		/// "de" and "fr".
		/// </summary>
		public string languages;
		public string languageName;
		public bool selectableInOptions;
		/// <summary>
		/// When set, fonts load with the "_cm" suffix instead of the language suffix.
		/// </summary>
		public bool commonFont;

		public bool shadow;
	}

	[Serializable]
	public class TransformationException:System.Object
	{
		public string labelName;
		/// <summary>
		/// Language index this exception applies to. It forms the key labelName_language.
		/// </summary>
		public int language;
		public Vector3 offsetPosition;
		public float scale = 1f;
		public bool setColor;
		public Color fontColor = new Color(1, 1,1,1);
		public bool activated = true;
		
		/// <summary>
		/// Set once the base position and scale are recorded, so later passes offset from the
		/// original transform rather than from one that is already shifted.
		/// </summary>
		[HideInInspector]
		public bool alreadySet;
		[HideInInspector]
		public Vector3 basePos;
		[HideInInspector]
		public Vector3 nowPos;
		[HideInInspector]
		public Vector3 baseScale;
		[HideInInspector]
		public Vector3 nowScale;
		
		[HideInInspector]
		public Color baseColor;
		[HideInInspector]
		public Color nowColor;
	}

	[Serializable]
	public class TextAssetData
	{
		public string id;
		/// <summary>
		/// One file per language, indexed by languageID, so its length must cover every language
		/// index in use.
		/// </summary>
		public TextAsset[] textFile;
		/// <summary>
		/// Replaced on each loadTextAssets call with the key-value pairs from the current
		/// language's file.
		/// </summary>
		public Dictionary<string, string> text = new Dictionary<string, string>();
	}


	[Space("Behaviour")]
	[SerializeField]
	bool space0 = false;
	public bool dontDestroyOnLoad;

	public bool debugResult = false;
	
	[Space("Insert Data")]
	[SerializeField]
	bool space1 = false;
	public LanguagesClass[] insertLanguageOptions;
	public TextAssetData[] enterTextAssetData;
	
	[Space("Exception")]
	[SerializeField]
	bool space2 = false;
	static int languageID = 0;
	UILabel[] uiLabels;
	public TransformationException[] enterTransformationException;
	public List<UIFont> nonSwapFonts; 	
	/// <summary>
	/// Keyed by TextAssetData.id. A repeated id makes Init throw.
	/// </summary>
	Dictionary<string, TextAssetData> textAssetData = new Dictionary<string, TextAssetData>();
	Dictionary<string, TransformationException> transformationException = new Dictionary<string, TransformationException>();
	/// <summary>
	/// Holds the first exception for each label name, and with it the base position and scale that
	/// every language's offset starts from.
	/// </summary>
	Dictionary<string, TransformationException> transformationExceptionByName = new Dictionary<string, TransformationException>();
	List<GameObject> gameObjectList = new List<GameObject>();
	
	void Awake()
	{
		Init();
	}
	
	public override void Init()
	{
		if(initialized)
			return;
		
		DiagnosticManager.AwakeBegin(this);
	
		if(dontDestroyOnLoad)
			DontDestroyOnLoad(this);
		
		foreach(TextAssetData data in enterTextAssetData)
		{
			textAssetData.Add(data.id, data);
		}
		
		foreach(TransformationException except in enterTransformationException)
		{
			// Only the first exception per label name is kept by name. Every exception is keyed by
			// name and language, and a repeated name-language pair makes Add throw.
			if(!transformationExceptionByName.ContainsKey(except.labelName))
				transformationExceptionByName.Add(except.labelName, except);
			
			transformationException.Add(except.labelName + "_" + except.language, except);
		}
		
		// -1 means no stored choice, so the default is taken from the system language and then
		// stored; a stored index past the configured languages falls back to index 1.
		languageID = checkLanguageIndex(PlayerPrefs.GetInt("cl", -1));
		// setDefaultLang picks the index, and it is stored at once so later starts read it back.
		if(languageID == -1)
		{	
			setDefaultLang();	
			PlayerPrefs.SetInt("cl", languageID);
		}
		// A language not selectable in options is replaced by the next selectable one, which also
		// stores it and refreshes labels before the text is loaded again below.
		if(!insertLanguageOptions[languageID].selectableInOptions)
			changeLanguage();

		loadTextAssets();
		
		initialized = true;
		
		DiagnosticManager.AwakeEnd(this);
	}
	
	void OnLevelWasLoaded()
	{
		setLabelText();
	}

	
	public int getLangCount()
	{
		return insertLanguageOptions.Length;
	}
	
	public int getSelectableLanguagesCount()
	{
		int count = 0;
		foreach(LanguagesClass language in insertLanguageOptions)
		{
			if(language.selectableInOptions)
				++count;
		}
		return count;
	}
	
	public static int getLangID()
	{
		var lm = langManager.instance;
		return languageID;
	}
	
	public string getLangEntity()
	{
		return insertLanguageOptions[languageID].languages;
	}
	
	public void changeLanguage()
	{
		// Steps forward from the current index, wrapping past the end, to the next selectable
		// language. Example: with four languages, current index 3 and only index 1 selectable, it
		// tries 0 and then picks 1. At least one language must be selectable for the loop to end.
		int loop = 0;
		int lId = languageID;
		while(loop!= 1)
		{
			++lId;
			if(lId >= insertLanguageOptions.Length)
				lId = 0;
			
			if(insertLanguageOptions[lId].selectableInOptions)
			{
				languageID = lId;
				loop = 1;
				DebugManager.cBug(this, "LangManager changed Language to ID: " + lId);
				
			}
		}
		setSwitchedLangData();
	}
	
	void setSwitchedLangData()
	{
		PlayerPrefs.SetInt("cl", languageID); 
		
		loadTextAssets();
		// Raised after the text is reloaded, so handlers read text in the new language.
		if(languageDidChangeEvent != null)
			languageDidChangeEvent();
		//refresh Tween and Button uiLabels
		setLabelText();
		//refresh already loaded uiLabels and fonts in the actual scene!!!	

		swapFonts();
		
		// Unloads assets that are no longer referenced.
		Resources.UnloadUnusedAssets();
	}

	public static event Action languageDidChangeEvent;

	public void loadTextAssets()
	{
		foreach(TextAssetData data in textAssetData.Values)
		{
			data.text = hlpManager.list.createDictionaryFromTextAsset(data.textFile[languageID]);
		}
		
	}

	public void swapFonts()
	{
		DebugManager.cBug(this, "swapFonts()");
		
		// Every label is reset to its base values before any offset is applied, which is why the
		// labels are walked twice.
		uiLabels = FindObjectsOfType(typeof(UILabel)) as UILabel[];
		
		foreach(var label in uiLabels)
		{
			determineExceptionBaseValues(label.gameObject);
			setExceptionBaseValues(label.gameObject);
		}
		
		foreach(var label in uiLabels)
		{
			checkException(label.transform.gameObject);
			if(!nonSwapFonts.Contains(label.font) && label.font != null)
			{
				if(insertLanguageOptions[languageID].commonFont)
				{
					if(debugResult)
					{
						DebugManager.cBug(this, "LangManager trying to Load Font: " + label.font.name.Substring(0, label.font.name.Length - 3) + "_cm");
						
					}
					// The font file name is the current font name with its last three characters
					// replaced. A font named "main_en" loads "font/main_cm" in common mode, or
					// "font/main_fr" for language "fr". A name shorter than three characters makes
					// Substring throw.
					GameObject fnt = Resources.Load("font/" + label.font.name.Substring(0, label.font.name.Length - 3) + "_cm" ) as GameObject;
					// A missing common font is skipped without a log, while a missing language
					// font is logged below.
					if(fnt)
						label.font = fnt.GetComponent<UIFont>();
				}
				else
				{
					string fontName = "font/" + label.font.name.Substring(0, label.font.name.Length - 3) + "_" + insertLanguageOptions[languageID].languages;
					GameObject fnt = Resources.Load( fontName ) as GameObject;
					if(fnt)
					{
						label.font = fnt.GetComponent<UIFont>();
					}
					else
					{
						DebugManager.cBug(this, "errors", "Font in Resources folder not found: " + fontName);
					}
				}
				
				// Shadow style follows the language setting, with a black shadow offset by (1, 1).
				if(!insertLanguageOptions[languageID].shadow)
				{
					label.effectStyle = UILabel.Effect.None;
				}
				else
				{
					label.effectStyle = UILabel.Effect.Shadow;
					label.effectColor = new Color(0,0,0,1);
					label.effectDistance= new Vector2(1, 1);
				}
			}
			
		}
		
	}
	
	/// <summary>
	/// Example: label "title" in language 2 gives "title_2". An empty name gives an empty id, which
	/// no key matches because every key contains an underscore.
	/// </summary>
	string getExceptionId(string gameObjectName)
	{
		if(gameObjectName.notNullOrEmpty())
		{
			return gameObjectName + "_" + languageID;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Makes the next pass record base values again from the labels' current transforms.
	/// </summary>
	public void resetTransformationExceptionFlags()
	{
		foreach(var exception in transformationException.Values)
		{
			exception.alreadySet = false;
		}
	}
	
	void determineExceptionBaseValues(GameObject labelToCheck)
	{
		if(transformationExceptionByName.ContainsKey(labelToCheck.name))
		{
			var exception = transformationExceptionByName[labelToCheck.name];
				if(!exception.alreadySet)
				{
					exception.basePos = labelToCheck.transform.localPosition;
					exception.baseScale = labelToCheck.transform.localScale;
					exception.alreadySet = true;
				}
		}
	}
	
	void setExceptionBaseValues(GameObject labelToCheck)
	{
		if(transformationExceptionByName.ContainsKey(labelToCheck.name))
		{
			var exception = transformationExceptionByName[labelToCheck.name];
				labelToCheck.transform.localPosition = exception.basePos;
				labelToCheck.transform.localScale = exception.baseScale;
		}
	}
	
	void checkException(GameObject labelToCheck)
	{
		if(labelToCheck.name == "label_shop")
		{
			Debug.Log("Shop Checked             -------          !!!!!!!!!!!");
		}
		
		// Position is the base plus this language's offset, and scale is the base times its
		// factor. For example, base (0,10,0) with offset (5,0,0) gives (5,10,0). A label with no
		// entry for the current language keeps the base values that were set just before.
		if(transformationException.ContainsKey(getExceptionId(labelToCheck.name)))
		{
			var exception = transformationException[getExceptionId(labelToCheck.name)];
			// This lookup always succeeds when the keyed entry exists, because Init adds every
			// exception's name to the by-name map.
			var nonLang = transformationExceptionByName[labelToCheck.name];
			labelToCheck.transform.localPosition = nonLang.basePos + exception.offsetPosition;
			labelToCheck.transform.localScale = nonLang.baseScale * exception.scale;
		}
	}
	
	/// <summary>
	/// Sets text and font of all labels tagged as "button".
	/// </summary>
	public void setLabelText()
	{
		// Each button-tagged object's name is its key into the "button" text asset. This requires
		// a TextAssetData with id "button" and a UILabel on every tagged object. A missing key
		// shows placeholder text and leaves the font unchanged.
		string searchingKey;
		var uiLabelsScene = GameObject.FindGameObjectsWithTag("button");
		var buttonTextAssetData = textAssetData["button"];
		
		for(int c = 0; c < uiLabelsScene.Length; ++c)
		{
			determineExceptionBaseValues(uiLabelsScene[c]);
			setExceptionBaseValues(uiLabelsScene[c]);
		}
		
		for(int c = 0; c < uiLabelsScene.Length; ++c)
		{
			checkException(uiLabelsScene[c]);
			
			searchingKey = uiLabelsScene[c].name;

			var uiLbl = uiLabelsScene[c].GetComponent<UILabel>();
			if(buttonTextAssetData.text.ContainsKey(searchingKey))
			{
				uiLbl.text = buttonTextAssetData.text[searchingKey];

				if(!nonSwapFonts.Contains(uiLbl.font) && uiLbl.font != null)
				{
					if(insertLanguageOptions[languageID].commonFont)
					{
						GameObject fnt = Resources.Load("font/" + uiLbl.font.name.Substring(0, uiLbl.font.name.Length - 3) + "_cm") as GameObject;
						if(fnt)
							uiLbl.font = fnt.GetComponent<UIFont>();
					}
					else
					{
						GameObject fnt = Resources.Load("font/" + uiLbl.font.name.Substring(0, uiLbl.font.name.Length - 3) + "_" + insertLanguageOptions[languageID].languages) as GameObject;
						if(fnt)
							uiLbl.font = fnt.GetComponent<UIFont>();
					}
					
					if(!insertLanguageOptions[languageID].shadow)
					{
						uiLbl.effectStyle = UILabel.Effect.None;
					}
					else
					{
						uiLbl.effectStyle = UILabel.Effect.Shadow;
						uiLbl.effectColor = new Color(0,0,0,1);
						uiLbl.effectDistance= new Vector2(1, 1);
					}
				}
			}
			else
			{
				DebugManager.cBug(this, "errors", "Key for Label not found!!   " + uiLabelsScene[c].name);
				uiLbl.text = "Translation Not Found";
			}
		}
	}
	
	public string getText(string TextAssetCat, string cat)
	{
		return getText(TextAssetCat, cat, string.Empty);
	}
	
	public string getText(string TextAssetCat, string cat, string subCat)
	{
		// The string "null" marks both missing input and a missing key. Example: cat "menu" with
		// subCat "start" searches "menu_start". An unknown TextAssetCat throws from the dictionary
		// lookup.
		string result = "null";
		if(string.IsNullOrEmpty(cat) || string.IsNullOrEmpty(TextAssetCat))
		{
			DebugManager.cBug(this, "errors", result);
			return result;
		}
		
		string searchingKey;
		
		if(string.IsNullOrEmpty(subCat))
			searchingKey = cat;
		else
			searchingKey = cat + "_" + subCat;
		
		if(debugResult)
		{
			DebugManager.cBug(this, "SEARCHSTRING: " + searchingKey);
		}
			
		TextAssetData data = textAssetData[TextAssetCat];
		
		if(data.text.ContainsKey(searchingKey))
		{
			result = data.text[searchingKey];
		}
		else
		{	
			result = "null";	
		}
		
		if(debugResult)
			DebugManager.cBug(this, "Text Result: " + result);
		
		return result;
	}
	
	public int getEntryCountByCat(string cat)
	{
		// An unknown category throws from the dictionary lookup.
		return textAssetData[cat].text.Count;
	}
	
	public langManager.LanguagesClass[] getLanguages()
	{
		DebugManager.cBug(this, "getLanguages()");
		return insertLanguageOptions;
	}
	
	public void setLangByEntity(string entity)
	{
		DebugManager.cBug(this, "setLangByEntity(" + entity + ")");
		
		// The index counts every language, selectable or not, so it matches positions in
		// insertLanguageOptions. An unknown or non-selectable entity changes nothing.
		int index = 0;
		foreach(var lang in insertLanguageOptions)
		{
			if(lang.selectableInOptions)
			{
				if(lang.languages == entity)
				{
					languageID = index;
					setSwitchedLangData();
					break;
				}
			}
			++index;
		}
	}
	
	int getLangIndexByEntity(string entity)
	{
		int index = 0;
		foreach(LanguagesClass language in insertLanguageOptions)
		{
			if(language.languages == entity)
				return index;
			++index;
		}
		// Falls back to the EN position, 1, when no language has this entity.
		return (int)LANGUAGE.EN;
	}
	
	void setDefaultLang()
	{
		DebugManager.cBug(this, "Application.systemLanguage: " + Application.systemLanguage.ToString());
		
		// English unless the system language is German or French. An entity that is not configured
		// also gives 1.
		languageID = (int)LANGUAGE.EN;
		
		if(Application.systemLanguage == SystemLanguage.German)
			languageID = getLangIndexByEntity("de");
		
		if(Application.systemLanguage == SystemLanguage.French)
			languageID = getLangIndexByEntity("fr");
	}
	
	int checkLanguageIndex(int langId)
	{
		// Only the upper bound is checked, so -1 passes through and means no stored choice.
		if(langId >= insertLanguageOptions.Length)
			return (int)LANGUAGE.EN;
		else
			return langId;
	}
}
