/*
 * Keeps the Facebook login and logout buttons in step with the session: while allowed, exactly one
 * shows, logout if the session is valid; while denied, neither does. If Facebook is not activated
 * in Preferences, updateButtons leaves both as they are.
 */
using System;
using UnityEngine;

public class FbLoginLogoutButton : MonoBehaviour
{
	public GameObject loginButton;

	public GameObject logoutButton;

	private bool buttonsAllowed;

	private void OnEnable()
	{
		FacebookManager.sessionOpenedEvent += sessionOpened;
	}

	private void OnDisable()
	{
		FacebookManager.sessionOpenedEvent -= sessionOpened;
	}

	public void allowButtons()
	{
		buttonsAllowed = true;
		updateButtons();
	}

	public void denyButtons()
	{
		buttonsAllowed = false;
		updateButtons();
	}

	private void sessionOpened()
	{
		updateButtons();
	}

	public void updateButtons()
	{
		if (!Singleton<Preferences>.instance.isFacebookActivated)
		{
			return;
		}
		if (buttonsAllowed)
		{
			if (Singleton<SocialNetworkingInterface>.instance.isSessionValid())
			{
				loginButton.SetActive(false);
				logoutButton.SetActive(true);
			}
			else
			{
				loginButton.SetActive(true);
				logoutButton.SetActive(false);
			}
		}
		else
		{
			loginButton.SetActive(false);
			logoutButton.SetActive(false);
		}
	}
}
