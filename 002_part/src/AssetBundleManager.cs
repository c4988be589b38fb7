/*
 * Keeps a table of the asset bundles configured in the inspector, keyed by name, and loads each
 * one through Unity's version-aware cache. Init runs once; it fills assetBundlesDict and at once
 * starts loading every bundle whose version is already cached. Any other bundle loads only when
 * downloadAssetBundle is called. Each cAssetBundle's download and assetBundle fields are written
 * by its coroutine and read by the query methods and by loadResource. loadResource looks in the
 * Resources folder first and uses a bundle only as a fallback, so a bundle asset is reachable only
 * after that bundle's coroutine has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A downloader and provide aid to the AssetBundle system in Unity
/// </summary>
public class AssetBundleManager : Singleton<AssetBundleManager>
{       
    /// <summary>
    /// A simple class that acts a struct which I can store in the
    /// unity inspector
    /// </summary>
    [System.Serializable]
    public class cAssetBundle
    {
        public string name;                                                 // name
        /// <summary>
        /// The URL is serverBundlePath followed directly by name and ".unity3d", so a bundle named
        /// "levels" resolves to serverBundlePath + "levels.unity3d". Init, isAssetBundleCached and
        /// the download routine all build the same string, so the cache checks and the downloads
        /// refer to the same entry.
        /// </summary>
        public string bundlePath                                            // download url
        { get { return Singleton<AssetBundleManager>.instance.serverBundlePath + name + ".unity3d"; } }                  
        /// <summary>
        /// The cache stores entries under URL plus version, so raising this number makes the next
        /// load fetch the bundle again instead of reusing the cached copy.
        /// </summary>
        public int version;                                                 // bundle version
        public int megaByte;                                                // size in megabytes
        /// <summary>
        /// Stays null until the download routine succeeds. loadResource treats null as "bundle not
        /// available".
        /// </summary>
        [HideInInspector]   public AssetBundle assetBundle;                 // the asset bundle from cache or downloadded
        /// <summary>
        /// Raised only after a successful load, so listeners must subscribe before the download
        /// finishes and are never called on a download error.
        /// </summary>
        public System.Action bundleLoadedEvent;
        /// <summary>
        /// Null until a download has been started. getDownloadProgress and isDownloadDone read this
        /// field, and each new routine replaces it.
        /// </summary>
        public WWW download;

        public IEnumerator downloadAssetBundleRoutine()
        {            
            DebugManager.cBug(this, "downloadAssetBundleRoutine, Start: " + Singleton<AssetBundleManager>.instance.serverBundlePath + 
                name + ".unity3d");
            // LoadFromCacheOrDownload returns the cached copy when this URL and version are cached
            // and otherwise downloads and caches it. Yielding on it suspends the coroutine until
            // it is done.
            download = WWW.LoadFromCacheOrDownload(Singleton<AssetBundleManager>.instance.serverBundlePath + name + ".unity3d", version);
            yield return download;

            // On error the routine stops here, so assetBundle keeps its old value and
            // bundleLoadedEvent is not raised.
            if(StringExtension.notNullOrEmpty(download.error))
            {
                DebugManager.cBug(this, "errors", "downloadAssetBundleRoutine: " + name + ": " + download.error);
                yield break;
            }
            else
            {
                DebugManager.cBug(this, "downloadAssetBundleRoutine Finished: " + name);    
            }                        
            if(download.assetBundle == null)
            {
                DebugManager.cBugWarning(this, "downloadAssetBundleRoutine: download.assetBundle = null");
            }
            // A null bundle is only warned about above; it is still assigned and the event still
            // fires, so listeners may find assetBundle null.
            assetBundle = download.assetBundle;
            if(bundleLoadedEvent != null)
            {
                bundleLoadedEvent();
            }            
        }
    }

    // fields    
    public cAssetBundle[] assetBundles;
    /// <summary>
    /// Built from assetBundles in Init. Every name-based method looks bundles up here, so a bundle
    /// missing from the array is unknown to all of them.
    /// </summary>
    public Dictionary<string, cAssetBundle> assetBundlesDict = new Dictionary<string, cAssetBundle>();
    /// <summary>
    /// Names are appended directly to this value, so it has to end with a path separator.
    /// </summary>
    public string serverBundlePath = "http://server.com/bundles/";          // folder the asset bundles are downloaded from
    private int bundleCount = 1;

    private void Awake()
    {
        DebugManager.cBug(this, "Awake");
        Init();
    }

    /// <summary>
    /// go through the setup each time the manager is accessed
    /// -- there is a check to make sure the init happens once though
    /// </summary>
    public override void Init()
    {
        // initialized guards against repeat calls, because both Awake and other callers can reach
        // Init. It is set before the loop, so a second call never rebuilds the dictionary.
        if (initialized == true)
        {
            return;
        }
        initialized = true;        
        DebugManager.cBug(this, "Init");

        // Keeps the manager alive across scene loads, so the dictionary and any loaded bundles
        // persist.
        DontDestroyOnLoad(this);

        // cycle through the list of bundles provided
        if (assetBundles != null)
        {
            foreach (var item in assetBundles)
            {
                DebugManager.cBug(this, "Init: " + item.name);
                // Dictionary.Add throws on a duplicate name, which ends the loop, and the later
                // bundles are then never registered.
                assetBundlesDict.Add(item.name, item);

                // Download already cached iteams immidiately - immediate access
                if (Caching.IsVersionCached(item.bundlePath, item.version))
                {
                    // Only cached bundles load here, so startup never waits on the network; the
                    // rest wait for downloadAssetBundle.
                    StartCoroutine(item.downloadAssetBundleRoutine());
                }
            }
        }
    }

    /// <summary>
    /// keeps tabs on whether there is enough free space to download more asset bundles
    /// </summary>
    /// <returns></returns>
    public bool isSpaceAvailableForAllAssetBundles()
    {        
        // A fixed figure, not a measured one: 1048576000 bytes is 1000 megabytes in the same units
        // used for bytesRequired below.
        ulong freeSpaceOnDisk = 1048576000;

        ulong bytesRequired;
        int total = 0;
        foreach (cAssetBundle asset in assetBundlesDict.Values)
        {
            total += asset.megaByte;
        }
        // Sums the configured megaByte values and converts them to bytes; for example, bundles of
        // 300 and 200 give 500 * 1024 * 1024 = 524288000 bytes, which passes the check.
        bytesRequired = (ulong)(total * 1024 * 1024);
        DebugManager.cBug(this, "isSpaceAvailableForAllAssetBundles" + bytesRequired.ToString());
        DebugManager.cBug(this, "isSpaceAvailableForAllAssetBundles: bytesAvailable: " + freeSpaceOnDisk.ToString());
        // A strict comparison, so a total of exactly 1000 megabytes reports that there is not
        // enough space.
        if (freeSpaceOnDisk > bytesRequired)
        {
            return true;
        }
        else
        {
            DebugManager.cBug(this, "isSpaceAvailableForAllAssetBundles: Not enough space!");
        }
        return false;
    }

    /// <summary>
    /// checks whether an asset bundle exists in th cache
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <returns></returns>
    public bool isAssetBundleCached(string assetBundleName)
    {
        if (assetBundlesDict.ContainsKey(assetBundleName))
        {
            // Uses the same URL and version as the download routine, so true means the next
            // download is served from the cache.
            if (Caching.IsVersionCached(assetBundlesDict[assetBundleName].bundlePath, assetBundlesDict[assetBundleName].version))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // An unknown name is logged as an error and reported as not cached.
            DebugManager.cBugError(this, "isAssetBundleCached: Asset bundle key not found: " + assetBundleName);
        }

        return false;
    }

    /// <summary>
    /// returns the progress of a running download
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <returns></returns>
    public float getDownloadProgress(string assetBundleName)
    {
        if (assetBundlesDict.ContainsKey(assetBundleName))
        {
            // A download that was never started, and an unknown name, both report 0 progress, so 0
            // alone does not tell the caller which case applies.
            if (assetBundlesDict[assetBundleName].download != null)
            {
                return assetBundlesDict[assetBundleName].download.progress;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 0;
        }                
    }

    /// <summary>
    /// whether the download of an asset bundle has finished
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <returns></returns>
    public bool isDownloadDone(string assetBundleName)
    {
        if (assetBundlesDict.ContainsKey(assetBundleName))
        {
            if (assetBundlesDict[assetBundleName].download != null)
            {
                // Reports false until a download has been started, and false for unknown names, so
                // polling an unstarted bundle never completes.
                return assetBundlesDict[assetBundleName].download.isDone;
            }
            else
            {
                return false;
            }                
        }
        return false;
    }

    /// <summary>
    /// try a local resources folder load first
    /// </summary>
    /// <param name="path"></param>
    /// <param name="assetName"></param>
    /// <param name="assetBundleName"></param>
    /// <returns></returns>
    public Object loadResource(string path, string assetName, string assetBundleName)
    {
        // Passing a null type makes the full overload use the untyped loads.
        return loadResource(path, assetName, assetBundleName, null);
    }

    /// <summary>
    ///  loads a resource, falling back to the asset bundle when it is not in the resources folder
    /// </summary>
    /// <returns></returns>
    public Object loadResource(string path, string assetName, string assetBundleName, System.Type type)
    {
        Object asset;
        if(type == null)
        {
            // path and assetName are concatenated directly, so path "Enemies/" with assetName
            // "Orc" loads "Enemies/Orc".
            asset = Resources.Load(path + assetName);
        }
        else
        {
            asset = Resources.Load(path + assetName, type);
        }   
        
        // The bundle is consulted only when the Resources load found nothing, so a Resources asset
        // with the same path always wins.
        if (asset == null)
        {
            if (assetBundlesDict.ContainsKey(assetBundleName))
            {
                AssetBundle assetBundle = assetBundlesDict[assetBundleName].assetBundle;
                if (assetBundle != null)
                {
                    if (type == null)
                    {
                        // The bundle lookup uses assetName alone; path applies only to the
                        // Resources load.
                        asset = assetBundle.Load(assetName);
                    }
                    else
                    {
                        asset = assetBundle.Load(assetName, type);
                    }
                }
                else
                {
                    // The name is known but its bundle has not loaded yet or failed to load, so
                    // the result stays null.
                    DebugManager.cBugError(this, "loadResource: Asset bundle object is null: " + assetBundleName);
                }
            }
            else
            {

                DebugManager.cBugWarning(this, "loadResource: Asset bundle key not found: " + assetBundleName);
            }            
        }
        if(asset == null)
        {
            // Reached whenever both sources fail, including an unknown bundle name; callers get
            // null back.
            DebugManager.cBugWarning(this, "loadResource: no asset found under the path '" + path + assetName + "'");
        }
        return asset;
    }
    
    /// <summary>
    /// Kicks off the download for a particular asset bundle - handles mising bundles
    /// </summary>
    /// <param name="assetBundleName"></param>
    public void downloadAssetBundle(string assetBundleName)
    {
        if(assetBundlesDict.ContainsKey(assetBundleName))
        {
            DebugManager.cBug(this, "downloadAssetBundle: " + assetBundleName);
            // Unknown names are ignored without a log. Calling this again starts a second routine,
            // which replaces the download field.
            StartCoroutine(assetBundlesDict[assetBundleName].downloadAssetBundleRoutine());                
        }
    }
}
