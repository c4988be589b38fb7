/*
 * Holds inspector-set switches for features, performance and debug options, plus version data, as
 * a singleton that other managers read through instance.
 */
using UnityEngine;

public class Preferences : Singleton<Preferences>
{
	/// <summary>
	/// Serialized so the Space attribute has a field to mark the start of each group.
	/// </summary>
	[SerializeField]
	[Space("Common")]
	private bool space0;
	public bool dontDestroyOnLoad;
	public bool isChineseBuild;
	public bool isRatingActivated;
	public bool isOfferActivated;
	public bool isMegaOfferActivated;
	public bool isInAppPurchaseActivated;
	public bool isShopActivated;
	public bool isAchievementsActivated;
	public bool isCompetitionActivated;
	public bool isGameCenterActivated;
	public bool isFacebookActivated;
	public bool isFlurryActivated;
	public bool newsSystemActivated;
	public bool isEveryPlayActivated;
	
	[SerializeField]
	[Space("Performance")]
	private bool space3;
	public bool isFillRateBound;
	
#region Turn off for Public Build	
	[SerializeField]
	[Space("Turn off for Public Build")]
	private bool space1;
	public bool isGameConsoleActivated;
	public bool isTutorialAlwaysOn;
	public bool isDebugManagerActivated;
	public bool debugLogOnStartAwake;
	public bool showDebugNews;
	public bool useTestValues;
	public bool godMode;
#endregion

	[SerializeField]
	[Space("App Data")]
	private bool space2;
	/// <summary>
	/// GameGlobals.Init copies appVersion and parses appVersionCheck as an int, and getAppVersion
	/// returns -1 unless both hold the same number, so appVersionCheck must be the digits of
	/// appVersion.
	/// </summary>
	public int appVersion;
	/// <summary>
	/// The version as shown to the player by SetVersionString.
	/// </summary>
	public string stringVersion;
	public string appVersionCheck;
	public string appRedirectLink;
	
	public bool cacheServerData = true;
	public float scrollMultiplier = 1.0f;

	void Awake ()
	{
		Init();
	}
	
	public override void Init ()
	{
		if (initialized)
			return;
		initialized = true;
		
		// Without the flag a scene load destroys this object, and the next instance access finds
		// or creates a fresh one.
		if (dontDestroyOnLoad)
			DontDestroyOnLoad(this);
	}
}
