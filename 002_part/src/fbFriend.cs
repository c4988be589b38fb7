using UnityEngine;

/// <summary>
/// A friend's photo above a level marker: a click goes to its FriendsLevelProgress, which spreads
/// the photos by the offset given to setPressedVal.
/// </summary>
public class fbFriend : MonoBehaviour
{
	private FriendsLevelProgress flp;
	private string userId;

	public void setFlp(FriendsLevelProgress flp, string userId)
	{
		this.flp = flp;
		this.userId = userId;
	}

	public void setPressedVal(Vector3 val)
	{
		GetComponent<cUIMove>().pressed = val;
	}

	private void OnClick()
	{
		flp.friendClicked(userId);
	}
}
