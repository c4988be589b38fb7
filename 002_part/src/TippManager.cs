using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TippManager : MonoBehaviour {

	
	[System.Serializable]
	public class tippClass {
		public string tippTexName;
	}

    public tippClass[]  tipps;
    public UILabel      tippLabel;
    public UITexture    tippTexture;

	// Use this for initialization
	IEnumerator Start () {

        DiagnosticManager.StartBegin(this);

        // Closes the progress dialog opened by cGlobals before the level switch.
        cGlobals.hideActivityView();

        int nTipp = 0;
        
        System.Collections.Hashtable hTable = gCodec.load("sval");
        if (hTable != null && hTable.Contains("nTipp"))
        {
            // nTipp comes from saved data; if tipps has shrunk, it wraps into the current list.
            nTipp = (int)hTable["nTipp"] % tipps.Length;   
        }

        if( ! Singleton<AssetBundleManager>.instance.isAssetBundleCached( "Resources" ) ) {
            tippTexture.material.mainTexture = Resources.Load("tippTex/" + tipps[nTipp].tippTexName) as Texture2D;
            // A missing texture falls back to the first hint; the bundle path below has no such
            // fallback.
            if( tippTexture.material.mainTexture == null ) {
                nTipp = 0;
                tippTexture.material.mainTexture = Resources.Load("tippTex/" + tipps[nTipp].tippTexName) as Texture2D;
            }

        }
        else {
            tippTexture.material.mainTexture = Singleton<AssetBundleManager>.instance.loadResource( "tippTex/", tipps[nTipp].tippTexName, "Resources" ) as Texture2D;

        }

        int langId = langManager.getLangID();

        tippLabel.text = Singleton<langManager>.instance.getText("tippText", tipps[nTipp].tippTexName, "");
        Singleton<langManager>.instance.swapFonts();

        // Advances to the next hint and wraps, so each loading screen shows a different one.
        nTipp++;
        if (nTipp >= tipps.Length)
        {
            nTipp = 0;
        }

        // save merges the new table into "sval", so "nextLevel" and the other saved keys stay.
        // The value already read into hTable is used below.
        gCodec.createNewTable();
        gCodec.addValue("nTipp", nTipp);
        gCodec.save("sval");


        if (hTable != null && hTable.Contains("nextLevel"))
        {
            int nLevel = (int)hTable["nextLevel"];

            yield return new WaitForSeconds( 0.1f );

            string lName = Singleton<LevelIndexManager>.instance.getLevelNameByIndex(nLevel);

            Application.LoadLevel( lName );
        }

        DiagnosticManager.StartEnd(this);

	}
	
}
