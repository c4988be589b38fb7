/*
 * Has the langManager singleton swap fonts each time this object is enabled.
 */
using UnityEngine;

public class SwapFontOnEnable : MonoBehaviour {

	void OnEnable () {
		Singleton<langManager>.instance.swapFonts();
	}

}
