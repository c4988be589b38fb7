// The scene's server data, news, notifications and tips: DownloadManager fetching its links from the data
// base (Scene.dataBase; default the shipped 002_part/Resources/server/), NewsManager, AskForUpdateManager,
// CompetitionManager and AssetBundleManager kept for the session, the news button and page, the notification
// view ("GUI/listViewNotification") and the loading tip of "emptyLevel".
using System;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Names used both for the tip textures registered under "tippTex/" and for the TippManager
	/// entries, so the two lists always match.
	/// </summary>
	public static readonly string[] tipps = { "tipp1", "tipp2", "tipp3" };

	// Built once: DownloadManager keeps its object across scene loads (DontDestroyOnLoad), with the managers on it.
	static void buildServerData()
	{
		// Skips the whole build if a DownloadManager already exists; its managers come with it.
		if (UnityEngine.Object.FindObjectOfType(typeof(DownloadManager)) != null) return;
		string b = dataBase != "" ? dataBase : new Uri(findDir("002_part/Resources/server") + "/").AbsoluteUri;
		if (!b.EndsWith("/")) b += "/";
		GameObject g = root("serverData");
		// The download names are the keys the other managers use: "newsXml" for NewsManager and
		// "serverVersion" for AskForUpdateManager.
		add<DownloadManager>(g, d => d.downloads = new[]
		{
			download("serverVersion", b + "version.txt", DownloadManager.downloadMode.UpdateOnStartUp),
			download("competition", b + "competition.txt", DownloadManager.downloadMode.UpdateOnStartUp),
			download("newsXml", b + "news.xml", DownloadManager.downloadMode.CacheOneDay),
		});
		add<NewsManager>(g, n => n.globalValname = "newsXml");
		add<CompetitionManager>(g);
		add<AskForUpdateManager>(g, a => { a.appName = "jigsaw"; a.valueKeyForServerVersion = "serverVersion"; });
		add<AssetBundleManager>(g, a =>
		{
			// Bundles are fetched from "bundles/" under the same base.
			a.serverBundlePath = b + "bundles/";
			a.assetBundles = new[] { new AssetBundleManager.cAssetBundle { name = "Resources", version = 1 } };
		});
	}

	static DownloadManager.Download download(string name, string link, DownloadManager.downloadMode mode) =>
		new DownloadManager.Download { name = name, link = link, mode = mode };

	// The news button (with its unread badge) on the main menu and the news page it opens; opening it marks the news read.
	static void buildNews()
	{
		// Needs buildGUI to have run in this scene. "all_GUI" must still be in roots, not yet
		// activated, or First throws.
		GameObject all = roots.First(r => r.name == "all_GUI");
		GameObject holder = obj("newsButtonHolder", all.transform.Find("mainMenu").gameObject);
		GameObject news = button(holder, "newsButton", "News", null, "markAsRead", "news");
		// Instead of a fixed object, the message goes to whatever object has the NewsManager type:
		// the target is cleared and targetByObjectType is set.
		MessageDispatcher.MessageData md = news.GetComponent<cButton>().mAction[0].mData[0];
		md.target = null; md.targetByObjectType = CustomDataType.ObjectType.NewsManager;
		GameObject countBg = obj("newsCountBg", news);
		countBg.AddComponent<UISprite>();
		UILabel count = label(news, "newsCount", "0");
		// newsButton sits on the holder and gets the button, the badge background and the count
		// label.
		add<newsButton>(holder, n => { n.button = news; n.countBg = countBg; n.countLabel = count.gameObject; });

		GameObject page = obj("newsGUI", all);
		GameObject content = obj("newsContent", page);
		viewScroller scroller = add<viewScroller>(page, s => s.scrollTarget = content.transform);
		CreateFormattedPage creator = add<CreateFormattedPage>(content, c =>
		{
			// Reads the global value "news", which is not the download name "newsXml".
			c.createOnStart = true; c.source = CreateFormattedPage.sources.GLOBALVALUES; c.globalValuesKey = "news";
			c.scrollable = true; c.scrollController = scroller;
			// Each part type has its own prefab path and top padding. Both title kinds share
			// "GUI/newsTitle", with padding 10 and 2.
			c.formattedParts = new[]
			{
				part(CreateFormattedPage.PartTypes.Text, "title", "GUI/newsTitle", 10),
				part(CreateFormattedPage.PartTypes.Text, "title_small", "GUI/newsTitle", 2),
				part(CreateFormattedPage.PartTypes.Text, "text", "GUI/newsText", 6),
				part(CreateFormattedPage.PartTypes.Link, "link", "GUI/newsLink", 4),
				part(CreateFormattedPage.PartTypes.Image, "image", "GUI/newsImage", 6),
			};
		});
		add<NewsGui>(page, n => n.pageCreator = creator);
		// This button has no message; it only shows "mainMenu".
		button(page, "newsBackButton", "Back", null, null, "mainMenu");
		page.SetActive(false);
		GUIManager m = all.transform.Find("GUIManager").GetComponent<GUIManager>();
		// The GUIManager's action array is replaced by a copy with "news" appended.
		m.guiActions = m.guiActions.Concat(new[] { guiAction("news", GameGlobals.GameStatus.NONE, page) }).ToArray();
	}

	static CreateFormattedPage.FormattedPart part(CreateFormattedPage.PartTypes type, string key, string path, float pad) =>
		new CreateFormattedPage.FormattedPart { type = type, langManagerName = key, ressourcePath = path, paddingTop = pad, scaleMult = 1 };

	// The news page parts, the loading wheel, the notification view and the tip pictures (blank placeholders).
	static void buildNewsPrefabs()
	{
		using (Host.assetScope())
		{
			// Plain label prefabs for the news titles and texts.
			foreach (string p in new[] { "newsTitle", "newsText" })
				Resources.register("GUI/" + p, new GameObject(p).AddComponent<UILabel>().gameObject);
			GameObject link = new GameObject("newsLink");
			link.AddComponent<UILabel>();
			link.AddComponent<BoxCollider>();
			link.AddComponent<cButton>();
			Resources.register("GUI/newsLink", link);
			GameObject image = new GameObject("newsImage");
			image.transform.localScale = new Vector3(200, 120, 1);
			image.AddComponent<UITexture>();
			LoadingWheel wheel = add<LoadingWheel>(image);
			// With onStart false, the picture loads only when asked to, not when the object
			// starts.
			add<LoadHttpPicToTex>(image, l => { l.loadWheel = wheel; l.onStart = false; });
			Resources.register("GUI/newsImage", image);
			Resources.register("GUI/loadingWheel", new GameObject("loadingWheel").AddComponent<UISprite>().gameObject);

			// Template for one notification. ListView copies it, and its child "image" is found by
			// name.
			GameObject element = new GameObject("notificationElement");
			element.AddComponent<SerializeObject>();
			add<widgetFade>(element, f => f.duration = 0.3f);
			new GameObject("image").transform.parent = element.transform;
			element.transform.Find("image").gameObject.AddComponent<UITexture>();
			label(element, "text", "");
			GameObject view = new GameObject("listViewNotification");
			view.AddComponent<AudioSource>().playOnAwake = false;
			add<ListView>(view, l =>
			{
				l.guiWidget = element; l.parentObject = view.transform; l.useIntegerId = true;
				l.startPos = new Vector3(0, 300, 0); l.addStartPos = l.startPos; l.offsetVec = new Vector3(0, -60, 0);
			});
			Resources.register("GUI/listViewNotification", view);
			foreach (string icon in new[] { "inetIcon", "lockIcon", "coin_glow" })
				Resources.register("notification/images/" + icon, new Texture2D(2, 2) { name = icon });
			foreach (string t in tipps)
				Resources.register("tippTex/" + t, new Texture2D(2, 2) { name = t });
		}
	}

	// The loading tip of "emptyLevel": the next tip's text and picture while the game reloads.
	static void buildTipp()
	{
		// The tip root for "emptyLevel", activated by buildEmpty.
		GameObject g = root("loadingTipp");
		UILabel text = label(g, "tippLabel", "");
		UITexture tex = obj("tippTexture", g).AddComponent<UITexture>();
		add<TippManager>(g, t =>
		{
			t.tippLabel = text; t.tippTexture = tex;
			// One tippClass per name, in the same order as tipps.
			t.tipps = tipps.Select(n => new TippManager.tippClass { tippTexName = n }).ToArray();
		});
	}
}
