using UnityEngine;

public class SetVersionString : MonoBehaviour {

	public UILabel label;
	public string prefix;
	public string suffix;

	// Use this for initialization
	void Start () {


		// did we assign the label in the Editor inspector ?
		// if not try to get the component
		if (label == null) {
			label = this.gameObject.GetComponent<UILabel>();
			// Without a label the version is never shown and no error is raised.
			if (label == null) {
					// not found
					return;
			}
		}
		// show the version
		label.text = prefix + Preferences.instance.stringVersion + suffix;
	}
}
