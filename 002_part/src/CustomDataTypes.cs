/*
 * Groups small shared value types inside CustomDataType: an int/string pair, an HSV triple, and
 * enums for pivots, support flags, selection mode, axes, kinds of manager object, message
 * dispatch, update loops, directions, spaces and dialog button layouts.
 */
using UnityEngine;

public class CustomDataType{
	
public struct IntString{
	public int intValue;
	public string strValue;
}

public struct HSV{
	
	public float h;
	public float s;
	public float v;
	
	public HSV(float h, float s, float v){
		this.h = h;
		this.s = s;
		this.v = v;
	}
	
	/// <summary>
	/// Formats as "h: 0.5 s: 1 v: 1" for debug logs.
	/// </summary>
	public override string ToString() {
		return "h: "+h+" s: "+s+" v: "+v;
	}
}

/// <summary>
/// Members run row by row, top to bottom and left to right, forming a 3x3 grid with underlying
/// values 0 to 8.
/// </summary>
public enum Pivot
{
	TopLeft,
	Top,
	TopRight,
	Left,
	Center,
	Right,
	BottomLeft,
	Bottom,
	BottomRight,
}

public enum Support{
	SUPPORT,
	NOTSUPPORT
}

//selectMode
public enum SelectMode{
	SEQUENCE,
	RANDOM,
}

public enum AxisDirection{
	Horizontal,
	Vertical,
	Both
}

public enum ObjectType{
	None,
	AwardManager,
	langManager,
	SoundVolumeManager,
	CmBilling,
	cFlurryManager,
	ShopManager,
	controlsManager,
	AchievementManager,
	SocialNetworkingInterface,
	SocialPost,
	ResetGame,
	WebView,
	AskForUpdateManager,
	DownloadManager,
	EveryPlayManager,
	DebugManager,
	OpenGraph,
	AssetBundleManager,
	FacebookFriends,
	NewsManager,		
}

/// <summary>
/// The members mirror GameObject's three message-sending methods.
/// </summary>
public enum SendMessageType{
	SendMessage,
	SendMessageUpwards,
	BroadcastMessage
}

/// <summary>
/// This differs from tUpdate only by FIXEDUPDATE.
/// </summary>
public enum tUpdateAll{
	UPDATE,
	LATEUPDATE,
	FIXEDUPDATE,
	NONE
}

public enum tUpdate{
	UPDATE,
	LATEUPDATE,
	NONE
}

public enum tDirection{
	FORWARD,
	BACK,
	LEFT,
	RIGHT,
	UP,
	DIRECTION
}

public enum tSpace{
	GLOBAL,
	LOCAL
}

public enum dBoxButtonType{
	None,
	Next,
	AcceptCancel,
	Rate
}

}
