/*
 * On start, when autoStart is set, or on redirectNow, waits startRedirectAfterSeconds and then
 * loads a scene. That scene is overideRedirect when it is non-empty, otherwise the PlayerPrefs
 * "loadLevel" value, falling back to defaultRedirect.
 */
using UnityEngine;
using System.Collections;

public class redirect : MonoBehaviour {

    public string defaultRedirect;
    public string overideRedirect;

    public float startRedirectAfterSeconds;
    public bool autoStart = true;
    public bool showActivityView;

	// Use this for initialization
	void Start () {
        if (autoStart)
        {

            if (StringExtension.notNullOrEmpty(overideRedirect))
            {
                StartCoroutine(loadLevel(overideRedirect));
            }
            else
            {
                // cGlobals.loadLevel and reloadLevel store their target under this key before
                // loading "emptyLevel".
                string lName = PlayerPrefs.GetString("loadLevel", defaultRedirect);
                StartCoroutine(loadLevel(lName));
            }

        }
	}

    IEnumerator loadLevel( string lName ) {

        yield return new WaitForSeconds( startRedirectAfterSeconds );

        DebugManager.cBug(this, "Load Level: " + lName );

        if( showActivityView ) {
            cGlobals.showActivityView();
        }

        Singleton<langManager>.instance.resetTransformationExceptionFlags();
        Application.LoadLevel( lName );


    }

    /// <summary>
    /// Makes the same choice as Start whatever autoStart says; calling it after an automatic start
    /// begins a second load coroutine.
    /// </summary>
    public void redirectNow() {

            if (StringExtension.notNullOrEmpty(overideRedirect))
            {
                StartCoroutine(loadLevel(overideRedirect));
            }
            else
            {
                string lName = PlayerPrefs.GetString("loadLevel", defaultRedirect);
                StartCoroutine(loadLevel(lName));
            }
    }

}
