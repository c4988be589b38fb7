/*
 * Each time the object is enabled, shows the US product and imprint buttons when the language ID
 * is DESTENS, and the standard pair otherwise. Exactly one button of each pair is active.
 */
using UnityEngine;

public class USbutton : MonoBehaviour
{

	public GameObject stdButton;
	public GameObject usButton;
	public GameObject stdImprintButton;
	public GameObject usImprintButton;
	
	// Use this for initialization
	void OnEnable ()
    {
		DebugManager.cBug (this, "USbutton");
		
		if(langManager.getLangID() == (int)langManager.LANGUAGE.DESTENS)
		{
			stdButton.SetActive(false);
			usButton.SetActive(true);
			stdImprintButton.SetActive(false);
			usImprintButton.SetActive(true);	
		}
		else
		{
			stdButton.SetActive(true);
			usButton.SetActive(false);
			stdImprintButton.SetActive(true);
			usImprintButton.SetActive(false);
		}		
	}
}
