// The game's scene ("jigsaw") and "emptyLevel", built in code: the objects, tags, names, components and
// inspector values the scripts look up. Roots are built inactive and switched on in order, so each Awake
// finds what it looks for, as in a loaded scene.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Scene name that register() gives to buildGame and that open() loads; the redirect built in
	/// buildEmpty also points to it, so "emptyLevel" always leads back to this same scene.
	/// </summary>
	public const string gameLevel = "jigsaw";

	/// <summary>Settings of the start program: the base of the download links, the score link's key.</summary>
	public static string dataBase = "";
	/// <summary>
	/// Both start empty; buildServerData treats an empty dataBase as a request for the shipped
	/// server folder.
	/// </summary>
	public static string scoreKey = "";

	/// <summary>
	/// Roots made by root() for the scene being built. They stay inactive until activate() switches
	/// them on in creation order and empties the list. buildNews searches this list for "all_GUI",
	/// so it has to run before activate().
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// Builds every asset-like object first: the managers, prefabs and views registered with
	/// Resources. The scene builders only run later, when Host loads a scene, and they read the
	/// static prefab fields that these steps fill.
	/// </summary>
	public static void register()
	{
		// The text root is set before anything else is built. If the folder is not found, findDir
		// hands back the relative path unchanged.
		Resources.textRoot = findDir("001_part/Resources");
		buildManagers();
		buildDialogBoxes();
		buildAchievementManager();
		buildSettingsAssets();
		buildPrefabs();
		buildScoreView();
		buildNewsPrefabs();
		buildShareBox();
		Host.registerScene("emptyLevel", buildEmpty);
		Host.registerScene(gameLevel, buildGame);
	}

	/// <summary>
	/// Registers everything, then loads the game scene directly, without passing through
	/// "emptyLevel".
	/// </summary>
	public static void open()
	{
		register();
		Host.loadScene(gameLevel);
	}

	// The folder below the repository root, looked for upwards from the program, the working folder and this source.
	static string findDir(string rel, [System.Runtime.CompilerServices.CallerFilePath] string src = "")
	{
		// Tries the program folder, then the working folder, then the caller's source folder. From
		// each one it climbs through every ancestor up to the root, and the first folder that
		// contains `rel` wins.
		foreach (string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory, Path.GetDirectoryName(src) })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, rel))) return Path.Combine(d.FullName, rel);
		// When nothing is found, the relative path is returned as it is, so callers never get
		// null.
		return rel;
	}

	/// <summary>
	/// Scene "emptyLevel": a redirect back to the game scene after 0.1 s, plus the loading tip,
	/// both woken by activate().
	/// </summary>
	static void buildEmpty()
	{
		GameObject g = root("redirect");
		add<redirect>(g, r => { r.defaultRedirect = gameLevel; r.startRedirectAfterSeconds = 0.1f; });
		buildTipp();
		activate();
	}

	/// <summary>
	/// Order matters here. buildGUI runs before buildNews, which looks up "all_GUI" in roots and
	/// its GUIManager, and before buildSaw, which reads mainWood. The saw and globals come last so
	/// that wireButtons can point the GUI buttons at them. Nothing wakes until activate() at the
	/// end.
	/// </summary>
	static void buildGame()
	{
		GameObject prefs = root("Preferences");
		add<Preferences>(prefs, p =>
		{
			p.isRatingActivated = true; p.isShopActivated = true; p.isAchievementsActivated = true;
			p.isCompetitionActivated = true; p.isFlurryActivated = true; p.isEveryPlayActivated = true; p.isFacebookActivated = true;
			p.appVersion = 201; p.appVersionCheck = "201"; p.stringVersion = "2.0.1"; p.appRedirectLink = "http://app.example/jigsaw";
		});
		// Built only when no language manager exists yet, because the one built here is marked
		// dontDestroyOnLoad.
		if (UnityEngine.Object.FindObjectOfType(typeof(langManager)) == null) buildLang();
		buildServerData();
		// Four values per name, one more than the three costs of the matching upgradable shop
		// items in buildShop.
		add<GameItemValues>(root("GameItemValues"), v => v.enterGameItemValues = new[]
		{
			itemValue("clickAndCleanDuration", 10, 12, 14, 16), itemValue("ccMagnetRadius", 0, 1, 1.5f, 2),
			itemValue("flexDuration", 8, 10, 12, 14), itemValue("flexCoins", 3, 5, 7, 10),
		});
		// The music object keeps its looping AudioSource, because sounds() adds a source only when
		// there is none. It is registered by the name "globalMusic" and is also handed to
		// buildSettingsManagers.
		GameObject music = root("globalMusic");
		music.AddComponent<AudioSource>().loop = true;
		sounds(music, "mainLoop", "scoreScreen");
		add<ObjectData>(music, o => o.registerObjectByName = "globalMusic");
		// The tutorial manager root is tagged "tutorialManager"; its hints are filled in by
		// tutorialHints.
		add<TutorialManager>(root("TutorialManager", "tutorialManager"), tutorialHints);
		if (UnityEngine.Object.FindObjectOfType(typeof(EveryPlayManager)) == null) add<EveryPlayManager>(root("EveryPlayManager"));
		// The intro camera sits at (0, 3, -6). Its child camZoomToStart holds the Animation that
		// the saw controller gets as camZoomToStartAnim.
		GameObject intro = root("introCamera", "introCamera", new Vector3(0, 3, -6));
		intro.AddComponent<Camera>();
		GameObject zoom = obj("camZoomToStart", intro);
		Animation zoomAnim = zoom.AddComponent<Animation>();
		buildGUI();
		buildNews();
		buildTrack();
		buildScoreScreen();
		buildCodec();
		JigSawController saw = buildSaw(zoomAnim);
		buildCrane();

		GameObject globals = root("jigSawGlobals", "jigSawGlobals");
		// GameGlobals lives on a tagged child of the globals root, so it wakes together with that
		// root.
		add<GameGlobals>(obj("gameGlobals", globals, default(Vector3), "gameGlobals"));
		add<JigSawGlobals>(globals, j =>
		{
			j.heartType = heartPrefab; j.coinType = coinPrefab; j.plopParticleType = plopPrefab;
			j.jigSawController = saw;
		});
		// The buttons were made with null targets in buildGUI; this step fills them in now that
		// the saw and globals exist.
		wireButtons(saw.gameObject, globals);
		buildSettingsManagers(music, globals);
		buildSocial();
		activate();
	}

	/// <summary>
	/// The language manager, its language options and its text tables, with usLang on the same
	/// object.
	/// </summary>
	static void buildLang()
	{
		GameObject g = root("langManager");
		add<langManager>(g, l =>
		{
			l.dontDestroyOnLoad = true;
			l.insertLanguageOptions = languages();
			l.enterTextAssetData = tables();
		});
		add<usLang>(g);
	}

	static langManager.LanguagesClass lang(string id, string name) =>
		new langManager.LanguagesClass { languages = id, languageName = name, selectableInOptions = true };

	// One table per language, read from lang/<id>_<language>.txt under the shipped Resources.
	static langManager.TextAssetData texts(string id) => new langManager.TextAssetData
	{
		id = id,
		textFile = new[] { Resources.Load("lang/" + id + "_de") as TextAsset, Resources.Load("lang/" + id + "_en") as TextAsset,
			Resources.Load("lang/" + id + "_en") as TextAsset, Resources.Load("lang/" + id + "_en") as TextAsset },
	};

	/// <summary>
	/// params keeps the tier values in the order they are given.
	/// </summary>
	static GameItemValues.GameItemValue itemValue(string name, params float[] v) => new GameItemValues.GameItemValue { name = name, value = v };

	// The shop and the coins are "managers/" prefabs that Singleton makes on first use, so that the
	// first-start check of JigSawGlobals runs before the coins are first saved; the dialog boxes'
	// manager is kept across level loads.
	static void buildManagers()
	{
		// Everything in this scope is registered under a Resources path and never added to roots,
		// so activate() never switches any of it on.
		using (Host.assetScope())
		{
			GameObject coins = new GameObject("ResourceManager");
			// The only resource is "coin", and it is consumable. Item costs in buildShop name it
			// by the resourceId "coin", so the two ids must match.
			add<ResourceManager>(coins, r => r.enterResources = new[]
				{ new ResourceManager.Resource { resourceId = "coin", resourceName = "coin", resourceTextParser = "coin", consumeAble = true } });
			Resources.register("managers/ResourceManager", coins);
			GameObject shop = new GameObject("ShopManager");
			buildShop(shop);
			Resources.register("managers/ShopManager", shop);
			// dBoxManager is registered the same way as the others, but it is flagged
			// dontDestroyOnLoad.
			Resources.register("managers/dBoxManager", add<dBoxManager>(new GameObject("dBoxManager"), d => d.dontDestroyOnLoad = true).gameObject);
		}
	}

	/// <summary>
	/// Fills the shop object: an item list on a child, the "shopManager" tag, and ShopManager
	/// pointing at that list.
	/// </summary>
	static void buildShop(GameObject shop)
	{
		GameObject items = obj("shopItems", shop);
		// clickAndClean and flex are upgradable, with three tiers costing 500, 1500 and 3000.
		// headStart and extraLife are consumable, up to five pieces at 300 and 500.
		add<itemEntry>(items, e => e.enterItems = new[]
		{
			item("clickAndClean", itemData.BuyMode.UPGRADABLE, 3, 500, 1500, 3000),
			item("flex", itemData.BuyMode.UPGRADABLE, 3, 500, 1500, 3000),
			item("headStart", itemData.BuyMode.CONSUMABLE, 5, 300),
			item("extraLife", itemData.BuyMode.CONSUMABLE, 5, 500),
		});
		// One data source per language of langManager, all the same items.
		var source = new ShopManager.DataSource { dataSourceObject = new[] { items } };
		shop.tag = "shopManager";
		// Four data sources, all the very same object, matching the four text files per table that
		// texts() loads.
		shopPrefab = add<ShopManager>(shop, s => { s.dataSource = new[] { source, source, source, source }; s.askBeforBuy = true; });
	}

	// An item: its tiers' coin costs (one for a consumable) and the most tiers or pieces it can have.
	static itemData item(string name, itemData.BuyMode mode, int max, params int[] costs)
	{
		// coins is left empty; the price of each tier is carried only by its coin resource cost.
		var d = new itemData { name = name, itemBuyMode = mode, cost = costs, coins = new int[0], itemHeadline = name, itemDescription = name + "Desc" };
		// One UpgradeStatus per cost. For example, clickAndClean's costs 500, 1500 and 3000 give
		// three statuses costing 500, 1500 and 3000 "coin".
		d.upgradeStatus = new itemData.UpgradeStatus[costs.Length];
		for (int i = 0; i < costs.Length; i++)
			d.upgradeStatus[i] = new itemData.UpgradeStatus
			{
				itemHeadline = "", itemDescription = "",
				resourceCosts = new[] { new ResourceManager.ResourceCost { resourceId = "coin", cost = costs[i] } },
			};
		// maxStatusCount is set apart from the cost count, so a consumable has one cost but can
		// still reach five pieces.
		d.maxStatusCount = max;
		return d;
	}

	// ---- helpers ----

	static GameObject root(string name, string tag = null, Vector3 pos = default(Vector3))
	{
		GameObject g = new GameObject(name);
		// The object is made inactive before any component goes on, so no Awake runs before
		// activate().
		g.SetActive(false);
		if (tag != null) g.tag = tag;
		g.transform.position = pos;
		roots.Add(g);
		return g;
	}

	static void activate()
	{
		// Wakes the roots in the order they were created, so earlier roots finish Awake first.
		// Destroyed roots fail the Unity null check and are skipped, and the list is emptied for
		// the next scene.
		foreach (GameObject g in roots) if (g) g.SetActive(true);
		roots.Clear();
	}

	static GameObject obj(string name, GameObject parent, Vector3 pos = default(Vector3), string tag = null)
	{
		GameObject g = new GameObject(name);
		// A null parent makes a top-level object that roots does not track, so nothing switches it
		// on later.
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = pos;
		g.transform.localRotation = Quaternion.identity;
		if (tag != null) g.tag = tag;
		return g;
	}

	static T add<T>(GameObject g, Action<T> set = null) where T : Component
	{
		// The setter runs right after AddComponent. On an inactive object that is before Awake, so
		// the fields it sets are already in place when the object wakes.
		T c = g.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	static SoundManager sounds(GameObject g, params string[] names)
	{
		// Adds an AudioSource only if there is none. Each name then gets one clip made from that
		// name.
		if (g.GetComponent<AudioSource>() == null) g.AddComponent<AudioSource>().playOnAwake = false;
		var list = new SoundManager.soundClass[names.Length];
		for (int i = 0; i < names.Length; i++)
			list[i] = new SoundManager.soundClass { soundName = names[i], sounds = new[] { new AudioClip(names[i], 1f) } };
		return add<SoundManager>(g, s => s.enterSound = list);
	}

	static SoundManager soundObj(GameObject parent, string name, params string[] names) => sounds(obj(name, parent), names);

	static BoxCollider box(GameObject g, Vector3 size, bool trigger = true)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		// Colliders are triggers by default; only buttons pass false.
		b.size = size; b.isTrigger = trigger;
		return b;
	}

	static UILabel label(GameObject parent, string name, string text, string tag = null)
	{
		UILabel l = obj(name, parent, default(Vector3), tag).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	// A button: collider, background sprite, label, cButton sending `message` to `target` (with the optional GUI to show).
	static GameObject button(GameObject parent, string name, string text, GameObject target, string message, string showGUI = null)
	{
		GameObject g = obj(name, parent);
		// A solid 100×40 collider, not a trigger.
		box(g, new Vector3(100, 40, 1), false);
		obj("bg", g).AddComponent<UISprite>();
		label(g, "label", text);
		add<cButton>(g, b =>
		{
			if (showGUI != null) b.showGUI = showGUI;
			// A null message leaves mAction unset, as on back buttons that only switch the GUI.
			// target() walks mAction, so it may only be given buttons that were made with a
			// message.
			if (message != null)
				b.mAction = new[] { new MessageDispatcher.MessageAction { actionName = message,
					mData = new[] { new MessageDispatcher.MessageData { functionName = message, target = target } } } };
		});
		return g;
	}

	static ValueTransform valueTransform(GameObject g, string name, float duration, float from, float to, AnimationCurve curve = null)
	{
		return add<ValueTransform>(g, v =>
		{
			v.name = name; v.duration = duration; v.startValue = from; v.endValue = to;
			// Without a curve, the value goes linearly from `from` to `to`.
			v.curve = curve ?? AnimationCurve.Linear(0, 0, 1, 1);
		});
	}
}
