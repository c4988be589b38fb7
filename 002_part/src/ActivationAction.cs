/*
 * Switches groups of scene objects, script components and colliders on or off, through public
 * methods suited to being wired to events. Each of the three arrays is handled on its own. The
 * "all" methods set every non-null entry. The by-index methods touch one entry. The exclusive
 * variants turn every entry off and then turn the chosen one back on, which gives a one-of-many
 * selection.
 */
using UnityEngine;

public class ActivationAction : MonoBehaviour {

    public GameObject[] targets;
    public MonoBehaviour[] scriptTargets;
    public Collider[] colliderTargets;

    /// <summary>
    /// Exclusive selection over targets. For example, with three targets and index 1, all three are
    /// deactivated and then element 1 is reactivated, so it ends as the only target this call sets
    /// active. Null slots are skipped in both steps.
    /// </summary>
    public void activateByIndex(int index) {
        foreach (GameObject go in targets) {
            if (go != null)
                go.SetActive(false);
        }

        if (targets[index] != null)
            targets[index].SetActive(true);
    }

    /// <summary>
    /// Unlike activateByIndex, this leaves the other targets in whatever state they already had.
    /// </summary>
    public void activateByIndexWithoutDeact(int index) {
        if (targets[index] != null)
            targets[index].SetActive(true);
    }

    public void activateAll() {
        foreach (GameObject go in targets) {
            if (go != null)
                go.SetActive(true);
        }
    }

    public void deactivateAll() {
        foreach (GameObject go in targets) {
            if (go != null)
                go.SetActive(false);
        }
    }

    public void activateAllScripts() {
        foreach (MonoBehaviour script in scriptTargets) {
            if (script != null)
                script.enabled = true;
        }
    }

    public void activateScriptByIndex(int index) {
        if (scriptTargets.Length > index && scriptTargets[index] != null)
            scriptTargets[index].enabled = true;
    }

    public void activateOnlyOneScript(int index) {
        foreach (MonoBehaviour script in scriptTargets) {
            if(script != null)
                script.enabled = false;
        }

        if (scriptTargets.Length > index && scriptTargets[index] != null)
            scriptTargets[index].enabled = true;
    }

    public void activateAllColliders() {
        foreach (Collider col in colliderTargets) {
            if (col != null)
                col.enabled = true;
        }
    }

    public void activateColliderByIndex(int index) {
        if (colliderTargets.Length > index && colliderTargets[index] != null)
            colliderTargets[index].enabled = true;
    }

    public void activateOneCollider(int index) {
        foreach (Collider col in colliderTargets) {
            if (col != null)
                col.enabled = false;
        }

        if (colliderTargets.Length > index && colliderTargets[index] != null)
            colliderTargets[index].enabled = true;
    }
}
