/*
 * Grants a one-time reward of 3000 coins once Facebook write permissions are in place and records
 * it as "soAw" = 1 in the saved "sval" table. It hides the login button once the reward is taken
 * or the session already holds write permissions. setAward runs on every session-open and
 * reauthorization-success event, while Start runs checkAwardButton once through Init.
 */
using UnityEngine;
using System.Collections;

public class SocialAward : Singleton<SocialAward>
{
	public SocialAward()
	{

	}

	void Start()
	{
		Init ();
	}

	public override void Init()
	{
		if (initialized)
			return;

		checkAwardButton ();

		initialized = true;
	}

	void OnEnable()
	{
		FacebookManager.reauthorizationSucceededEvent += setAward;
		FacebookManager.sessionOpenedEvent += setAward;
	}

	void OnDisable()
	{
		FacebookManager.reauthorizationSucceededEvent -= setAward;
		FacebookManager.sessionOpenedEvent -= setAward;
	}

	void hideAwardButton()
	{
		GameObject fbLoginButton = ObjectManager.getGameObject( "fbLoginButton" );
		fbLoginButton.SetActive( false );
	}

	void setAward()
	{
		Singleton<DebugManager>.instance.debug( this, "setAward" );

		int soAwardSet = 0;


		Hashtable ht = gCodec.load ("sval");
		if (ht != null && ht.ContainsKey ("soAw")) {
			// The stored value is unboxed as int; a missing table or key leaves 0, which means not
			// yet awarded.
			soAwardSet = (int)ht ["soAw"];
		}

		if ( soAwardSet == 0 )
		{
			// only give award once. if
			// 		- session is OK
			//		- writePermission is OK
			//		- is not collected jet
			if ( Singleton<SocialNetworkingInterface>.instance.areWritePermissionsGranted() )
			{
				Singleton<DebugManager>.instance.debug( this, "giveAward!" );
				Singleton<ResourceManager>.instance.addResourceValue ("coin", 3000);
				NotificationManager.showNotification("coin_glow", "fbLoginReward", 2.5f);
				GlobalSoundManager.instance.playSound("buySound");

				// save merges this one key into "sval"; the other saved keys stay.
				gCodec.createNewTable ();
				gCodec.addValue ("soAw", 1);
				gCodec.save ("sval");

				Singleton<ResourceManager>.instance.saveResources();
				hideAwardButton();
			}
		}
	}

	void checkAwardButton()
	{
		Hashtable ht = gCodec.load ("sval");
		if (ht != null && ht.ContainsKey ("soAw") && (int)ht ["soAw"] == 1 )
			hideAwardButton();

		// Hides the button for a live session with write permissions even when no award has been
		// saved.
		if ( Singleton<SocialNetworkingInterface>.instance.isSessionValid() && Singleton<SocialNetworkingInterface>.instance.areWritePermissionsGranted() )
			hideAwardButton();
	}

}
