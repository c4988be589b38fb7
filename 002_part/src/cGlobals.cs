/*
 * Persistent manager for scene changes and platform helpers. loadLevel and reloadLevel show the
 * Android progress dialog, reset the language manager's transformation exception flags and store
 * the target scene under the PlayerPrefs key "loadLevel". After 0.1 s they load the scene
 * "emptyLevel", and redirect reads that key to continue to the target. The static members wrap
 * progress dialogs, a web view, platform checks and network reachability.
 */
using UnityEngine;
using System.Collections;

public class cGlobals : Singleton<cGlobals> {




    public cGlobals() {
    }

    public override void Init() {
        DiagnosticManager.AwakeBegin( this );
        // Keeps this manager alive across the scene changes that loadLevel and reloadLevel
        // trigger.
        DontDestroyOnLoad( this );
        DiagnosticManager.AwakeEnd( this );
    }



    public void loadLevel( string levelName ) {
        EtceteraAndroid.showProgressDialog( "", Singleton<langManager>.instance.getText( "button","loadingView", "" ) );
        Singleton<langManager>.instance.resetTransformationExceptionFlags();
        PlayerPrefs.SetString("loadLevel", levelName);
        StartCoroutine( loadDelayed() );

    }

    public void reloadLevel() {

        Debug.Log("reloadLevel_1");
        EtceteraAndroid.showProgressDialog( "",  Singleton<langManager>.instance.getText( "button", "loadingView", "" ) );
        Singleton<langManager>.instance.resetTransformationExceptionFlags();

        Debug.Log("reloadLevel_2");
        // Stores the current scene's name, so the pass through "emptyLevel" loads the same scene
        // again.
        PlayerPrefs.SetString("loadLevel", Application.loadedLevelName);
        StartCoroutine( loadDelayed() );
        Debug.Log("reloadLevel_3");

    }

    IEnumerator loadDelayed() {

        yield return new WaitForSeconds (0.1f);
        Application.LoadLevel( "emptyLevel" );

    }

    public static void showActivityView() {
        EtceteraAndroid.showProgressDialog( "", Singleton<langManager>.instance.getText( "button", "loadingView", "" ) );
    }

    public static void hideActivityView() {
        EtceteraAndroid.hideProgressDialog() ;
    }

    public static void showWebPage( string url ) {

        Debug.Log( "showWebPage Start" );
        EtceteraAndroid.showWebView(url);
        Debug.Log( "showWebPage End" );
    }

    public static bool isPlatformIPhonePlayer() {

        if( Application.platform == RuntimePlatform.IPhonePlayer ) {
            return true;

        }

        return false;
    }

    public static bool isPlatformAndroidPlayer() {

        if( Application.platform == RuntimePlatform.Android ) {
            return true;

        }

        return false;
    }

    public static bool isPlatformEditor() {

        if( Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor ) {
            return true;

        }

        return false;
    }

    public static bool isInternetReachable() {

        // Any reachability other than NotReachable counts as reachable, whether carrier or local
        // network; it does not test that a server answers.
        if( Application.internetReachability == NetworkReachability.NotReachable ) {
            return false;
        }

        return true;
    }

}
