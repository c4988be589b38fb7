// Facebook, recording and timers (jobs 25-27): TimerManager (the named timers), the sign-in's
// SocialNetworkingInterface (a "managers/" prefab with its permissions), SocialAward, the settings'
// login and logout buttons (FbLoginLogoutButton; the login button is the award's "fbLoginButton"),
// the ObjectLocks of the settings' SMS and mail buttons, and the score screen's "shareBox".
using System.Linq;
using UnityEngine;

public static partial class Scene
{
	static void buildSocial()
	{
		// First of the roots, so its Start makes the locks' timers before the locks look at them.
		GameObject timers = root("TimerManager");
		timers.AddComponent<TimerManager>();
		roots.Remove(timers);
		roots.Insert(0, timers);
		if (Resources.Load("managers/SocialNetworkingInterface") == null)
			using (Host.assetScope())
			{
				GameObject sni = new GameObject("SocialNetworkingInterface");
				add<SocialNetworkingInterface>(sni, s => { s.readPermissions = new[] { "basic_info" }; s.writePermissions = new[] { "publish_actions" }; s.leavingGameAlert = true; });
				Resources.register("managers/SocialNetworkingInterface", sni);
			}
		add<SocialAward>(root("SocialAward"));

		GameObject settings = registered(roots, "settingsGUI");
		GameObject fb = obj("facebook", settings);
		GameObject login = fbButton(fb, "fbLoginButton", "Facebook login", "startLoginProcess");
		add<ObjectData>(login, o => o.registerObjectByName = "fbLoginButton");
		GameObject logout = fbButton(fb, "fbLogoutButton", "Facebook logout", "logout");
		FbLoginLogoutButton swap = add<FbLoginLogoutButton>(fb, f => { f.loginButton = login; f.logoutButton = logout; });
		var md = logout.GetComponent<cButton>().mAction[0];
		md.mData = md.mData.Concat(new[] { new MessageDispatcher.MessageData { functionName = "updateButtons", target = fb } }).ToArray();

		lockButton(settings, "perSms", "sms");
		lockButton(settings, "perMail", "mail");
		// Each time the settings show, the facebook buttons and the locks look again.
		GUIManager gui = roots.SelectMany(r => r.GetComponentsInChildren<GUIManager>(true)).First();
		GUIManager.GuiAction show = gui.guiActions.FirstOrDefault(a => a.activateObjects.Contains(settings));
		if (show != null)
		{
			show.messageOnActivation = "settingsShown";
			gui.mAction = gui.mAction.Concat(new[] { new MessageDispatcher.MessageAction { actionName = "settingsShown", mData = new[]
			{
				new MessageDispatcher.MessageData { functionName = "allowButtons", target = fb },
				new MessageDispatcher.MessageData { functionName = "checkObjectLock", target = settings, messageType = MessageDispatcher.mType.BROADCAST },
			} } }).ToArray();
		}
	}

	// The object an ObjectData registers under that name, looked for before anything wakes.
	static GameObject registered(System.Collections.Generic.IEnumerable<GameObject> within, string name)
	{
		ObjectData d = within.SelectMany(r => r.GetComponentsInChildren<ObjectData>(true)).FirstOrDefault(o => o.registerObjectByName == name);
		return d == null ? null : d.objectToRegister ?? d.gameObject;
	}

	static GameObject fbButton(GameObject parent, string name, string text, string message)
	{
		GameObject b = button(parent, name, text, null, message);
		cButton c = b.GetComponent<cButton>();
		c.buttonType = cButton.ButtonType.FACEBOOK;
		c.mAction[0].mData[0].targetByObjectType = CustomDataType.ObjectType.SocialNetworkingInterface;
		return b;
	}

	// A settings button sending `message` is locked for the 8 minutes of TimerManager's "<id>ObjectLock" timer after each use.
	static void lockButton(GameObject settings, string message, string id)
	{
		cButton b = settings.GetComponentsInChildren<cButton>(true).FirstOrDefault(c => c.mAction.Any(a => a.mData.Any(d => d.functionName == message)));
		if (b == null)
			return;
		b.lockButtonAfterAction = true;
		add<ObjectLock>(b.gameObject, l => { l.objectId = id; l.timedUse = true; l.lockForSeconds = 8 * 60; l.lockTarget = b.gameObject; });
	}

	// The score screen's share box, shown by JigSawScoreScreen.checkShareBox once the "shareBox" timer has run.
	static void buildShareBox()
	{
		GameObject view = Resources.Load("GUI/JigSawScoreScreen") as GameObject;
		if (view == null || registered(new[] { view }, "shareBox") != null)
			return;
		using (Host.assetScope())
		{
			GameObject box = obj("shareBox", view);
			label(box, "shareBoxLabel", "Share your score on Facebook");
			fbButton(box, "shareBoxLogin", "Facebook login", "startLoginProcess");
			box.SetActive(false);
			add<ObjectData>(view, o => { o.registerObjectByName = "shareBox"; o.objectToRegister = box; });
		}
	}
}
