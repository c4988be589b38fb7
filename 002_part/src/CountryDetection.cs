using UnityEngine;
using System;

/// <summary>
/// Knows the player's country as a two-letter code ("US", "DE", ...). There is no location
/// service: LocateNow takes presetCountryCode when it is set, else the system's region, keeps the
/// code in PlayerPrefs and raises countryLoadedEvent. Each start announces the code again.
/// </summary>
public class CountryDetection : Singleton<CountryDetection> {
	
	public static event Action<string> countryLoadedEvent;
	
	public string countryCode = string.Empty;
	/// <summary>
	/// A setting that wins over the system's region when not empty.
	/// </summary>
	public string presetCountryCode = string.Empty;
	
	private const string prefsKey = "countryCode";
	
	void Awake () {
		Init();
	}
	
	/// <summary>
	/// Listeners subscribe in OnEnable, so the code is announced in Start: the stored one, or a new
	/// one when none was stored yet or the setting is given.
	/// </summary>
	void Start () {
		if (countryCode.isNullOrEmpty() || presetCountryCode.notNullOrEmpty()) {
			LocateNow();
		} else {
			fireCountryLoaded();
		}
	}
	
	public override void Init () {
		if (initialized) { return; }
		initialized = true;
		
		countryCode = PlayerPrefs.HasKey(prefsKey) ? PlayerPrefs.GetString(prefsKey) : string.Empty;
	}
	
	/// <summary>
	/// An empty code (no setting, no region) is announced but not stored, so the next start tries
	/// again.
	/// </summary>
	public void LocateNow () {
		string code = presetCountryCode;
		if (string.IsNullOrEmpty(code)) {
			code = systemCountryCode();
		}
		countryCode = code.ToUpperInvariant();
		if (countryCode.notNullOrEmpty()) {
			PlayerPrefs.SetString(prefsKey, countryCode);
		}
		fireCountryLoaded();
	}
	
	private void fireCountryLoaded () {
		DebugManager.cBug(this, "country: " + countryCode);
		if (countryLoadedEvent != null) {
			countryLoadedEvent(countryCode);
		}
	}
	
	/// <summary>
	/// Empty when the system names no region (invariant culture).
	/// </summary>
	private static string systemCountryCode () {
		try {
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			if (string.IsNullOrEmpty(culture.Name)) { return string.Empty; }
			return new System.Globalization.RegionInfo(culture.Name).TwoLetterISORegionName;
		} catch (ArgumentException) {
			return string.Empty;
		}
	}
}
