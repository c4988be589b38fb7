// The shop screen ("shopGUI", GUIManager action "shop"): the item list (ShopListView and its elements), prev/next with
// the slider views and dots, the tab, the coin count; the global sound object ("buySound"); the dialog-box templates
// (Resources "ObjectData/DialogBox/<id>", dBoxData) and their box view "GUI/stdBox" that dBoxManager builds.
using UnityEngine;

public static partial class Scene
{
	static ShopManager shopPrefab;

	// Built active so ShopListView builds the list in the first frame and hides the screen, as in a loaded scene.
	static GameObject buildShopGUI(GameObject all, GameObject menu)
	{
		button(menu, "shopButton", "Shop", null, null, "shop").GetComponent<cButton>().buttonType = cButton.ButtonType.SHOP;
		GameObject sound = root("globalSound");
		sound.AddComponent<AudioSource>().playOnAwake = false;
		add<GlobalSoundManager>(sound, s => s.enterSound = new[] { new SoundManager.soundClass { soundName = "buySound", sounds = new[] { new AudioClip("buySound", 1f) } } });

		GameObject shop = obj("shopGUI", all);
		add<ObjectData>(shop, o => o.registerObjectByName = "shopGUI");
		GameObject items = obj("items", shop);
		// The coin count and the slider's views read the coins on enable: shown with the screen, after the first-start check.
		GameObject page = obj("page", shop);
		page.SetActive(false);
		GameObject coins = label(page, "coins", "0").gameObject;
		add<SerializeResource>(coins, r => r.resourceId = "coin");
		GameObject tab = button(shop, "itemsTab", "Items", null, "setDataSource");
		tab.AddComponent<UICheckbox>();
		shopCall(tab, false).passInt = true;
		shopCall(button(shop, "prevButton", "<", null, "prevItem"), false);
		shopCall(button(shop, "nextButton", ">", null, "nextItem"), false);
		button(shop, "backButton", "Back", null, null, "mainMenu");
		shopPrefab.dataSourceButtons = new[] { tab };

		var views = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject v = obj("view" + i, page, new Vector3(200 * (i - 1), 0, 0));
			obj("frame", v).AddComponent<UISprite>();
			add<viewDetail>(v, d => { d.curPos = i - 1; d.itemID = (i + 3) % 4; });
			v.AddComponent<widgetFade>();
			v.AddComponent<SerializeResource>();	// takes the slider's updateView; no label of its own
			views[i] = v.transform;
		}
		GameObject dots = obj("dots", shop, new Vector3(0, -250, 0));
		add<ShopListView>(shop, l =>
		{
			l.guiWidget = shopItemPrefab(); l.parentObject = items.transform; l.useIntegerId = true;
			l.startPos = new Vector3(0, 150, 0); l.offsetVec = new Vector3(0, -120, 0);
		});
		add<viewSlider>(shop, s =>
		{
			s.tweenTargets = views; s.viewCount = 4; s.translateDistance = new Vector3(200, 0, 0);
			s.scaleTo = new Vector3(0.8f, 0.8f, 1); s.baseDuration = 0.3f;
		});
		add<DotIndicator>(shop, d =>
		{
			d.defaultObjectType = piece("dot"); d.activeObjectType = piece("dotActive"); d.localScale = Vector3.one;
			d.startTransform = obj("first", dots, new Vector3(-60, 0, 0)).transform;
			d.endTransform = obj("last", dots, new Vector3(60, 0, 0)).transform;
			d.parentObject = dots.transform;
		});
		shop.AddComponent<touchSlideManager>();
		return shop;
	}

	// The GUIManager action "shop"; its message on opening makes one dot per item of the list.
	static GUIManager.GuiAction shopAction(GUIManager m, GameObject shop)
	{
		m.mAction = new[] { new MessageDispatcher.MessageAction { actionName = "shopOpened", mData = new[] {
			new MessageDispatcher.MessageData { functionName = "createIndicator", target = shop, passInt = true, intValue = 4 } } } };
		GUIManager.GuiAction a = guiAction("shop", GameGlobals.GameStatus.SHOP, shop, shop.transform.Find("page").gameObject);
		a.messageOnActivation = "shopOpened";
		return a;
	}

	// The button's message goes to the ShopManager: by type (element buttons, made after it) or by its tag at the tap.
	static MessageDispatcher.MessageData shopCall(GameObject button, bool byType)
	{
		MessageDispatcher.MessageData d = button.GetComponent<cButton>().mAction[0].mData[0];
		if (byType) { d.targetByObjectType = CustomDataType.ObjectType.ShopManager; d.passHostObject = true; }
		else { d.searchByTagOnClick = true; d.targetByTagName = "shopManager"; }
		return d;
	}

	static GameObject piece(string name)
	{
		using (Host.assetScope())
		{
			GameObject g = new GameObject(name);
			g.AddComponent<UISprite>();
			return g;
		}
	}

	// One list element: headline, cost, owned count, picture, tier pieces, buy and description buttons.
	static GameObject shopItemPrefab()
	{
		GameObject tierOff = piece("tierOff"), tierOn = piece("tierOn");
		using (Host.assetScope())
		{
			GameObject e = new GameObject("shopItem");
			UILabel head = label(e, "headline", ""), cost = label(e, "costLabel", ""), count = label(e, "statusIndicator", "");
			UITexture tex = obj("itemTex", e).AddComponent<UITexture>();
			GameObject tier = obj("tier", e);
			add<ProgressIndicator>(tier, p =>
			{
				p.defaultObjectType = tierOff; p.activeObjectType = tierOn; p.maxCount = 3; p.localScale = Vector3.one;
				p.startTransform = obj("first", tier).transform; p.endTransform = obj("last", tier, new Vector3(60, 0, 0)).transform;
			});
			GameObject buy = button(e, "buyButton", "Buy", null, "tryUpgrade");
			shopCall(buy, true);
			shopCall(button(e, "infoButton", "?", null, "showItemDescription"), true);
			add<ShopListViewElement>(e, s => { s.headline = head; s.costLabel = cost; s.statusIndicator = count; s.texture = tex; s.upgradeButton = buy; });
			return e;
		}
	}

	// The dialog boxes dBoxManager loads by id, all drawn by the view "GUI/stdBox".
	static void buildDialogBoxes()
	{
		using (Host.assetScope())
		{
			dialogBox("askBox", CustomDataType.dBoxButtonType.AcceptCancel);
			dialogBox("hintBox", CustomDataType.dBoxButtonType.Next);
			dialogBox("shopBox", CustomDataType.dBoxButtonType.Next);
			dialogBox("rateBox", CustomDataType.dBoxButtonType.Rate, "rateHeadline", "rateText");
			dialogBox("askForUpdateBox", CustomDataType.dBoxButtonType.AcceptCancel);
			dialogBox("fbAskBox", CustomDataType.dBoxButtonType.AcceptCancel);
			dialogBox("everyPlayBox", CustomDataType.dBoxButtonType.Next, "everyPlayHint");
			dialogBox("everyPlayBox_start", CustomDataType.dBoxButtonType.Next, "everyPlayStart");

			GameObject box = new GameObject("stdBox");
			box.AddComponent<UIRoot>();
			GameObject panel = obj("Panel", obj("Anchor", obj("Camera", box)));
			panel.AddComponent<UIPanel>();
			label(panel, "Label_headline", "");
			label(panel, "Label_txt", "");
			obj("bg", panel).AddComponent<UISprite>().transform.localScale = new Vector3(400, 300, 1);
			obj("img", panel).AddComponent<UITexture>();
			boxButtons(obj("btn_mode_1", panel), "ok", 1);
			boxButtons(obj("btn_mode_2", panel), "yes", 1, "no", 0);
			boxButtons(obj("btn_mode_3", panel), "rate", 1, "later", 2, "no", 0);
			Resources.register("GUI/stdBox", box);
			Resources.register("dBoxTex/coins", new Texture2D(64, 64));
		}
	}

	static void dialogBox(string id, CustomDataType.dBoxButtonType mode, string headlineId = "", string textId = "")
	{
		GameObject g = new GameObject(id);
		add<dBoxData>(g, d =>
		{
			d.btnMode = mode; d.popUp = true; d.headlineId = headlineId; d.textId = textId;
			d.headlinePos = new Vector3(0.5f, 0.85f, 2); d.textPos = new Vector3(0.5f, 0.55f, 2); d.imgPos = new Vector3(0.5f, 0.3f, 2);
		});
		Resources.register("ObjectData/DialogBox/" + id, g);
	}

	// Buttons of one button row: name and btnID pairs (the id the host's callback gets in paramInt[0]).
	static void boxButtons(GameObject row, params object[] nameAndId)
	{
		for (int i = 0; i < nameAndId.Length; i += 2)
		{
			int id = (int)nameAndId[i + 1];
			button(row, (string)nameAndId[i], (string)nameAndId[i], null, null).GetComponent<cButton>().btnID = id;
		}
	}
}
