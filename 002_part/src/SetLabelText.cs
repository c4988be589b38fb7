/*
 * Fills the label on this GameObject with localized text looked up by three keys, once at Start
 * and again on each language change; the change handler is subscribed only while enabled.
 */
using UnityEngine;

public class SetLabelText : MonoBehaviour
{
	#region members

	public string textAssetCategory = string.Empty;
	public string category = string.Empty;
	public string subCategory = string.Empty;

	#endregion

	#region engine methods

	void OnEnable()
	{
		langManager.languageDidChangeEvent += setText;
	}

	void OnDisable()
	{
		langManager.languageDidChangeEvent -= setText;
	}

	void Start()
	{
		setText();
	}

	#endregion

	#region methods

	private void setText()
	{
		UILabel label = GetComponent<UILabel>();

		if (label)
		{
			label.text = Singleton<langManager>.instance.getText(textAssetCategory, category, subCategory);
		}

		// Fonts are swapped even when no label is found.
		Singleton<langManager>.instance.swapFonts();
	}

	#endregion

}
