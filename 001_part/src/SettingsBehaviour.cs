/*
 * Handlers for the settings screen buttons. The product and imprint buttons open a web page chosen
 * by the current language, and the DESTENS language gets fixed pages instead of the inspector
 * links. The mail and SMS buttons hand off to FriendsShareManager.
 */
using UnityEngine;

public class SettingsBehaviour : MonoBehaviour
{
	public string productsLink;
    public string toolBoxLink;
    public string toolBoxAppId;
	public string imprintDE;
	public string imprintEN;
	public string imprintFR;

	private static AndroidJavaClass jc;
	private static AndroidJavaObject cEtceteraActivity;
	
	// Use this for initialization
	void Start () 
	{
	}

	public void inviteFriendsButton()
	{
		Debug.Log("SettingsBehaviour: 'inviteFriendsButton'");
	}

	public void productsButton ()
	{
		Debug.Log("SettingsBehaviour: 'productsButton'");

		// keine destens
		if(langManager.getLangID() != (int)langManager.LANGUAGE.DESTENS)
		{
			// Outside DESTENS, the "de" entity gets the German locale parameter and every other
			// entity gets the English one.
			if(Singleton<langManager>.instance.getLangEntity() == "de")
			{
			cGlobals.showWebPage (productsLink+"?locale=de");
			}
			else
			{
			cGlobals.showWebPage (productsLink+"?locale=en");
			}
		}
		// wenn destens dann US Link öffenen
		else
		{
			cGlobals.showWebPage ("http://m.tools.example/Mobile/Products/Tools/Pages/ProductCategories.aspx?catid=1005");
		}
	}


    public void boshToolboxButton()
    {
        Debug.Log("boshToolboxButton");
		cGlobals.showWebPage("https://play.google.com/store/apps/details?id=com.example.toolbox");
    }    
	
	
	public void perMail()
	{
		Debug.Log("SettingsBehaviour: 'perMail'");		
		// The actual sending happens in FriendsShareManager; this handler only logs and delegates.
		Singleton<FriendsShareManager>.instance.sendMailForReward();		
	}
	
	public void perSms()
	{
		Debug.Log("SettingsBehaviour: 'perSms'");		
		Singleton<FriendsShareManager>.instance.sendSmsForReward();				
	}
	
	public void imprintButton()
	{
		Debug.Log("SettingsBehaviour: 'imprintButton'");

		if(langManager.getLangID() != (int)langManager.LANGUAGE.DESTENS)
		{
			// Only DE, EN and FR have an imprint link; any other language ID opens no page.
			switch (langManager.getLangID())
			{
				case (int)langManager.LANGUAGE.DE:
				cGlobals.showWebPage (imprintDE);
				break;
			
				case (int)langManager.LANGUAGE.EN:
				cGlobals.showWebPage (imprintEN);
				break;
			
				case (int)langManager.LANGUAGE.FR:
				cGlobals.showWebPage (imprintFR);
				break;
			}
		}
		else
		{
			cGlobals.showWebPage ("http://www.tools.example/TermsofUse/PrivacyPolicy/Pages/PrivacyPolicy.aspx");			
		}
	}
	
}
