/*
 * Fetches configured text resources over HTTP and caches each one in PlayerPrefs under its name.
 * It copies the text into GlobalValueManager and raises downLoadReadyEvent with the name once the
 * content is ready. Init indexes the downloads by name and, after a 0.1 s coroutine delay, checks
 * all entries; later scene loads run the check again through updateAllData. Each entry uses up to
 * three PlayerPrefs keys: the content, name_new for whether the last fetch changed it, and
 * name_updateTime holding the day of year of the last CacheOneDay fetch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DownloadManager : Singleton<DownloadManager> {
	
	public enum downloadMode {UpdateOnStartUp, CacheOneDay};
	public enum replacer {langKey, langEntity}
	
	[Serializable]
	public class Download {
		public string name;
		public string link;
		public replacer replaceWith;
		public downloadMode mode;

		[HideInInspector]
		public bool checkedInSession = false;
		[HideInInspector]
		public bool somethingNew = false;
	}
	
	public Download[] downloads;
	
	private Dictionary<string,Download> downloadData = new Dictionary<string, Download>();
	public static Action<string> downLoadReadyEvent;
	
	///gleich im start aufrufen, nicht im Awake. Aufrufe in der 'customcamera' muessen wohl spaeter ausgefuehrt waren als der Awake
	private bool firstSceneLoad = true;
	
	void Awake() {
		Init();
	}
	
	public override void Init() {
		if(initialized) { return; }
		initialized = true;
		DontDestroyOnLoad(this);
		
		DebugManager.cBug(this,"Awake");
		
		foreach(Download download in downloads) {
			// Dictionary.Add throws on a duplicate key, so every Download name must be unique.
			downloadData.Add(download.name,download);
		}
		
		StartCoroutine("delay");
		
		DiagnosticManager.AwakeEnd(this);
	}
	
	private IEnumerator delay() {
		yield return new WaitForSeconds(.1f);
		
		checkDownloads(null);
	}
	
	private void checkDownloads(string name) {
		DebugManager.cBug(this,"checkDownloads()");
		if(name == null) {
			foreach (Download dL in downloadData.Values) {
				
				// "null" is the default that marks an absent key. Content cached in earlier
				// sessions is published to GlobalValueManager before any new fetch.
				if(PlayerPrefs.GetString(dL.name,"null") != "null") {
					GlobalValueManager.addStringValue(dL.name,PlayerPrefs.GetString(dL.name));
				}
				
				if (PlayerPrefs.GetString(dL.name+"_new","null") != "null") {
					if(PlayerPrefs.GetString(dL.name+"_new") == "true") {
						dL.somethingNew = true;
					} else {
						dL.somethingNew = false;
					}
				}

				
				// UpdateOnStartUp entries are requested on each full check until one fetch
				// succeeds and sets checkedInSession.
				if(dL.mode == downloadMode.UpdateOnStartUp && cGlobals.isInternetReachable() && dL.checkedInSession == false) {
					prepareRequest(dL);
					
				}
			
				if(dL.mode == downloadMode.CacheOneDay) {
					if(PlayerPrefs.GetString(dL.name,"null") == "null" ||
					   PlayerPrefs.GetString(dL.name+"_updateTime","null") == "null" ||
					   getNowTime() != PlayerPrefs.GetString(dL.name+"_updateTime")) {
						
						if(cGlobals.isInternetReachable()) {
							prepareRequest(dL);
						}
					} else {
						// The cache is current, so listeners are told at once without a request.
						if(downLoadReadyEvent != null) {
							downLoadReadyEvent.Invoke(dL.name);
						}
					}
				}
			}
		} else {
			// An unknown name does nothing.
			Download dL;
			if (downloadData.ContainsKey(name)) {
				dL = downloadData[name];
				
				if(dL.mode == downloadMode.UpdateOnStartUp && cGlobals.isInternetReachable()) {
					prepareRequest(dL);
					
				}
			
				if(dL.mode == downloadMode.CacheOneDay) {
					if(PlayerPrefs.GetString(dL.name,"null") == "null" ||
					   PlayerPrefs.GetString(dL.name+"_updateTime","null") == "null" ||
					   getNowTime() != PlayerPrefs.GetString(dL.name+"_updateTime")) {
						DebugManager.cBug(this,"nicht aktuell!!!!!!!!");
						if(cGlobals.isInternetReachable()) {
							prepareRequest(dL);
						}
					} else {
						DebugManager.cBug(this,"aktuell!!!!!!!!");
						if(downLoadReadyEvent != null) {
							downLoadReadyEvent.Invoke(name);
						}
					}
				}
			}
		}
	}
	
	private void prepareRequest (Download dL) {
		DebugManager.cBug(this, "prepareRequest()");
		
		string link = dL.link;

		// The [replacer] placeholder becomes either the language entity string or the numeric
		// language ID, depending on replaceWith.
		if(link.Contains("[replacer]")) {
			if(dL.replaceWith == replacer.langEntity) { link = link.Replace("[replacer]",langManager.instance.getLangEntity()); }
			if(dL.replaceWith == replacer.langKey) { link = link.Replace("[replacer]",langManager.getLangID().ToString()); }
		}
		DebugManager.cBug(this,dL.name);
		StartCoroutine(serverRequest(dL.name,link));
	}
	
	private IEnumerator serverRequest (string name, string path) {
		DebugManager.cBug(this,"serverRequest: '"+name+"' path: '"+path+"'");
		WWW w = new WWW(path);
		yield return w;
		if(w.error == null) {
			DebugManager.cBug(this, "'"+name+"' result: " + w.text);
			// An error, an empty body or the literal text "null" leaves the cache, the flags and
			// checkedInSession unchanged, and raises no event.
			if(w.text.Length > 0 && w.text != "null") {
				requestFinishedHandler(name, w.text);
			}
		} else {
			DebugManager.cBug(this,name+" error: " +w.error);
		}
	}

	private void requestFinishedHandler(string name, string content) {
		
		downloadData[name].checkedInSession = true;
		
		GlobalValueManager.addStringValue(name,content);
		string oldVal = PlayerPrefs.GetString(name,"nothing");
		// The "nothing" default makes a first download always count as new.
		if(oldVal != content) {
			downloadData[name].somethingNew = true;
			PlayerPrefs.SetString(name+"_new","true");
		} else {
			downloadData[name].somethingNew = false;
			PlayerPrefs.SetString(name+"_new","false");
		}
		PlayerPrefs.SetString(name,content);
		
		if(downloadData[name].mode == downloadMode.CacheOneDay) { PlayerPrefs.SetString(name+"_updateTime",getNowTime()); }

		
		if(downLoadReadyEvent != null) {
			downLoadReadyEvent.Invoke(name);
		}
	}
	
	public void updateAllData() {
		// The first call is skipped because Init already scheduled a full check, and every later
		// call checks all downloads again.
		if(firstSceneLoad) {
			firstSceneLoad = false;
		} else {
			checkDownloads(null);
		}
	}
	
	public void updateData (string name, GameObject callbackHost, string callbackFunction) {
		
	}
	
	private string getNowTime() {
		// Returns the day of the year as text, from "1" to "366".
		return DateTime.Now.DayOfYear.ToString();
	}
	
	public bool somethingNew(string name) {
		if (downloadData.ContainsKey(name)) {
			if (downloadData[name].somethingNew) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}
	
	public void markAsNotNew(string name) {
		if (downloadData.ContainsKey(name)) {
			downloadData[name].somethingNew = false;
			// Rewrites name_new only if it already exists, so no new key is created.
			if(PlayerPrefs.GetString(name+"_new","null") != "null") {
				PlayerPrefs.SetString(name+"_new","false");
			}
		}
	}
	
	public void clearAllPlayerPrefsData() {
		DebugManager.cBug(this,"Clear all PlayerPrefs Data");
		foreach (Download dL in downloadData.Values) {
			if(PlayerPrefs.HasKey(dL.name)) { PlayerPrefs.DeleteKey(dL.name); }
			if(PlayerPrefs.HasKey(dL.name+"_updateTime")) { PlayerPrefs.DeleteKey(dL.name+"_updateTime"); }
			if(PlayerPrefs.HasKey(dL.name+"_new")) { PlayerPrefs.DeleteKey(dL.name+"_new"); }
		}
	}

}
