/*
 * Turns a downloaded XML news feed into per-language page text. When the download named
 * globalValname is reported, parseXml reads that string from GlobalValueManager and deserializes
 * it, and checkNews builds one newsEntry per feed id, marking it unread unless its id is in the
 * read list loaded from PlayerPrefs at Init. createPageString then stores the text of live entries
 * as the global value "news". It runs again on language change and after markAsRead, which also
 * saves the read ids.
 */
using UnityEngine;

using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

public class NewsManager : Singleton<NewsManager>{

	private NewsContainer news = new NewsContainer();
	
	/// <summary>
	/// Ids known as read: loaded from PlayerPrefs and extended by saveData.
	/// </summary>
	private List<int> allreadyRead = new List<int>();
	
	private Dictionary<int, newsEntry> newsEntrys = new Dictionary<int, newsEntry >();
	
	/// <summary>
	/// Names both the download to wait for and the global value holding the feed XML.
	/// </summary>
	public string globalValname;

	public bool done;

	void OnEnable ()
	{
		DownloadManager.downLoadReadyEvent += downloadReady;
		langManager.languageDidChangeEvent += languageDidChange;
	}
	
	void OnDisable ()
	{
		
		DownloadManager.downLoadReadyEvent -= downloadReady;
		langManager.languageDidChangeEvent -= languageDidChange;
	}

	void Awake ()
	{
		Init();
	}
	
	public override void Init ()
	{
		if (initialized)
			return;

		DontDestroyOnLoad(this);
		DebugManager.cBug(this, "Awake");

		loadSavedData();

		initialized = true;
	}
	
	private void loadSavedData ()
	{
		// A missing key yields the default "-1" and an empty string is skipped too; otherwise the
		// text is a comma list such as "3,7", and int.Parse throws on any part that is not a
		// number.
		if (PlayerPrefs.GetString("allreadyReadNews", "-1") != "-1" && PlayerPrefs.GetString("allreadyReadNews") != string.Empty)
		{
			Debug.Log(PlayerPrefs.GetString("allreadyReadNews"));
			string[] data = PlayerPrefs.GetString("allreadyReadNews").Split(',');
			foreach (string entry in data)
			{
				allreadyRead.Add(int.Parse(entry));
			}
		}
	}
	
	private void saveData ()
	{
		string save = string.Empty;
		int index = 0;
		// Writes the ids of the entries now loaded, not the whole read list, so an id that has
		// left the feed drops out of the saved list on the next save; keys 3 and 7 give "3,7" with
		// no trailing comma.
		foreach (int entry in newsEntrys.Keys)
		{
			save += entry.ToString();
			if (index+1 < newsEntrys.Count)
				save += ",";
			index++;
			if (!allreadyRead.Contains(entry))
				allreadyRead.Add(entry);
		}
		PlayerPrefs.SetString("allreadyReadNews", save);
	}
	
	void downloadReady (string input)
	{
		DebugManager.cBug(this, input);
		if (input == globalValname)
		{
			parseXml();
			
		}
	}
	
	private void parseXml ()
	{
		DebugManager.cBug(this, "parse");
		XmlSerializer serializer = new XmlSerializer(typeof(NewsContainer) );
		TextReader reader = new StringReader( GlobalValueManager.getStringValue(globalValname) );
		XmlTextReader xmlReader = new XmlTextReader(reader);
		// A null resolver stops the reader from fetching external entities or DTDs.
		xmlReader.XmlResolver = null;

		news.entrys.Clear();
		news = serializer.Deserialize( xmlReader ) as NewsContainer;
		
		// Cleared before rebuilding so checkNews can Add each id again; a duplicate id within one
		// feed still throws ArgumentException.
		newsEntrys.Clear();
		checkNews();
	}
	
	private void checkNews ()
	{
		foreach(entry feedEntry in news.entrys)
		{
			newsEntry entry = new newsEntry();
			// 0 means not live; any other number means live.
			if (feedEntry.isLive == 0)
			{
				entry.isLive = false;
			}
			else
			{
				entry.isLive = true;
			}
			entry.date = feedEntry.date;
			
			// Titles, contents and images keep document order, and createPageString reads them by
			// language index, so each entry needs at least one item of each per language.
			entry.title = new string[feedEntry.title.Count];
			int index = 0;
			foreach (localizedTitel title in feedEntry.title)
			{
				entry.title[index] = title.text;
				index++;
			}
			index = 0;
			
			entry.content = new string[feedEntry.content.Count];
			foreach (localizedContent content in feedEntry.content)
			{
				entry.content[index] = content.text;
				index++;
			}
			index = 0;
			
			entry.image = new string[feedEntry.image.Count];
			foreach (localizedImage image in feedEntry.image)
			{
				entry.image[index] = image.path;
				index++;
			}
			
			if (allreadyRead.Contains(feedEntry.id))
			{
				entry.unread = false;
			}
			else
			{
				entry.unread = true;
			}
			
			entry.link = feedEntry.link;
			
			newsEntrys.Add(feedEntry.id, entry);
		}
		
		createPageString();
	}
	
	private void createPageString ()
	{
		int pageIndex = 0;
		string pageString = string.Empty;
		// With no live entry nothing is written, and the previous "news" value stays.
		if (newsEntrys.Values.Any(e => e.isLive))
		{
			for (int i=0; i<langManager.instance.getLangCount(); i++)
			{
				foreach (newsEntry newsEntry in newsEntrys.Values)
				{
					if (newsEntry.isLive)
					{
						// Fields are key_n=value pairs joined by ';', where n counts fields across
						// all entries of one language. One live unread entry without link or image
						// gives title_0=T;title_small_1=D followed by the localized new
						// marker;text_2=C.
						pageString += "title_"+pageIndex+"="+newsEntry.title[i]+";";
						pageIndex++;
						if (newsEntry.unread)
							pageString += "title_small_"+pageIndex+"="+newsEntry.date +" "+ langManager.instance.getText("dbox", "newsNew") +";";
						else
							pageString += "title_small_"+pageIndex+"="+newsEntry.date+";";
						pageIndex++;
						pageString += "text_"+pageIndex+"="+newsEntry.content[i];
						// The literal text "null" marks an absent link or image.
						if (newsEntry.link != "null")
						{
							pageIndex++;
							pageString += ";";
							pageString += "link_"+pageIndex+"="+newsEntry.link;
						}
						if (newsEntry.image[i] != "null")
						{
							pageIndex++;
							pageString += ";";
							pageString += "image_"+pageIndex+"="+newsEntry.image[i];
						}
						pageIndex++;
						pageString += ";";
					}
				}
				// Drops the trailing ';' of the last entry and ends this language's section with
				// '|'; after the loop the final '|' is dropped.
				pageString = pageString.Substring(0, pageString.Length-1);
				pageString += "|";
				pageIndex = 0;
			 }
			pageString = pageString.Substring(0, pageString.Length-1);
			DebugManager.cBug(this, "pageString = "+pageString);
			GlobalValueManager.addStringValue("news", pageString);
		}
	}
	
	public int getUnreadNewsCount ()
	{
		int count = 0;
		foreach (newsEntry newsEntry in newsEntrys.Values)
		{
			// Only live entries count, although markAsRead clears unread on every entry.
			if (newsEntry.unread && newsEntry.isLive)
				count++;
		}
		return count;
	}
	
	public void markAsRead ()
	{
		foreach (newsEntry newsEntry in newsEntrys.Values)
		{
			newsEntry.unread = false;
		}
		saveData();
		// Rebuilt so the new marker disappears from the page text.
		createPageString();
	}
	
	private void languageDidChange ()
	{
		createPageString();
	}
	
	public class newsEntry
	{
		public string date;
		public bool isLive;
		public bool unread;
		public string[] title;
		public string[] content;
		public string[] image;
		public string link;
	}
	
	/// <summary>
	/// Maps feed &gt; newsEntrys &gt; entry with an id attribute; fields without attributes use
	/// their own names as element names, as XmlSerializer does by default.
	/// </summary>
	[XmlRoot("feed")]
	public class NewsContainer
	{
		[XmlArray("newsEntrys")]
		[XmlArrayItem("entry")]
		public List<entry> entrys = new List<entry>();
	}
	
	public class entry
	{
		[XmlAttribute("id")]
		public int id;
		public string date;
		public int isLive;
		public string link;
		[XmlArray("title")]
		[XmlArrayItem("localizedTitel")]
		public List<localizedTitel> title = new List<localizedTitel>();
		[XmlArray("content")]
		[XmlArrayItem("localizedContent")]
		public List<localizedContent> content = new List<localizedContent>();
		[XmlArray("image")]
		[XmlArrayItem("localizedImage")]
		public List<localizedImage> image = new List<localizedImage>();
	}
	
	public class localizedTitel
	{
		public string text;
	}
	public class localizedContent
	{
		public string text;
	}
	public class localizedImage
	{
		public string path;
	}
}
