// The track: part prefabs (a MegaShapeArc line, an "endPoint", side killers, ProcPartDetail spawn points and a
// "procLevelTrigger"), the items they spawn, ProcLevelManager with its sections and bundles; and the score screen.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Length of every part along +z, from its origin to its "endPoint".
	/// </summary>
	const float partLength = 12f;
	/// <summary>
	/// Filled by buildPrefabs during register, then read by buildGame and buildTrack when the scene
	/// is built.
	/// </summary>
	static GameObject heartPrefab, coinPrefab, plopPrefab, obstaclePrefab, wrenchPrefab, plierPrefab, coinsPrefab, holePrefab, cleanItemPrefab, flexItemPrefab, precItemPrefab;
	static GameObject startPart, endPart, tutA, tutB, precStart, precEnd;
	static GameObject[] easyParts, hardParts;
	/// <summary>
	/// Cache of plainPrefab by name, so each name gives one object.
	/// </summary>
	static readonly Dictionary<string, GameObject> plain = new Dictionary<string, GameObject>();

	static void buildPrefabs()
	{
		// Cleared so that a new register makes fresh objects instead of returning earlier ones.
		plain.Clear();
		using (Host.assetScope())
		{
			heartPrefab = plainPrefab("heart");
			plopPrefab = plainPrefab("plopParticle");
			coinPrefab = plainPrefab("coin");
			// Made here so that buildSaw later gets these same cached objects.
			plainPrefab("precModeInit");
			plainPrefab("precModeHint");
			// Obstacles are on layer 12, tagged "killer", and 1 high around their centre, so they
			// reach 0.5. The hole is wider, on layer 0, and tagged "hole".
			obstaclePrefab = killerPrefab("obstacleRoot", "obstacle", "killer", new Vector3(0.6f, 1, 0.3f), 12);
			wrenchPrefab = killerPrefab("wrenchRoot", "obstacle", "killer", new Vector3(0.6f, 1, 0.3f), 12, "wrenchJumpCollider");
			plierPrefab = killerPrefab("plierRoot", "obstacle", "killer", new Vector3(0.6f, 1, 0.3f), 12, "plierJumpCollider");
			holePrefab = killerPrefab("holeRoot", "hole", "hole", new Vector3(1.2f, 1, 0.6f), 0, "holeJump");
			coinsPrefab = new GameObject("coins");
			// Three coins one unit apart along z, on layer 13.
			for (int i = 0; i < 3; i++) item(coinsPrefab, "coin", "coin", new Vector3(0, 0, i), 13);
			// The special items have no parent, so each one is a root of its own.
			cleanItemPrefab = item(null, "cleanItem", "cleanItem", Vector3.zero, 0);
			flexItemPrefab = item(null, "flexItem", "flexItem", Vector3.zero, 0);
			precItemPrefab = item(null, "precisionControlItem", "precisionControlItem", Vector3.zero, 0);

			// The start part has no trigger and no spawns.
			startPart = part("startPart", 0.3f, null);
			GameObject wood = obj("woodPart_Start", startPart);
			var boards = new GameObject[4];
			// Of the four boards, only wood0 and wood1 start active; ActivationAction gets all
			// four.
			for (int i = 0; i < 4; i++) { boards[i] = obj("wood" + i, wood); boards[i].SetActive(i < 2); }
			add<ActivationAction>(wood, a => a.targets = boards);
			add<ObjectData>(wood, o => o.registerObjectByName = "woodPart_Start");

			// Finish collider at z 6 and the saw's end point at z 9, both inside the 12-long part.
			endPart = part("endPart", 0.3f, "procLevelTrigger");
			box(obj("finishColider", endPart, new Vector3(0, 0, 6), "finishColider"), new Vector3(8, 2, 0.5f));
			obj("sawEndPoint", endPart, new Vector3(0, 0, 9), "sawEndPoint");

			// Both tutorial parts spawn coins at z 6 and carry the tags
			// "setTutorialCommonSettings" and "finishTutorial" as their triggers.
			tutA = part("tutorialA", 0.6f, "setTutorialCommonSettings", spawn(6, coinsPrefab));
			obj("arrow_forward", tutA, new Vector3(0, 0, 2)).AddComponent<DestroyAction>();
			tutB = part("tutorialB", -0.6f, "finishTutorial", spawn(6, coinsPrefab));
			tutorialTriggers(tutA, tutB);
			easyParts = new[]
			{
				part("easyA", 1.2f, "procLevelTrigger", spawn(6, obstaclePrefab, coinsPrefab)),
				part("easyB", -1.2f, "procLevelTrigger", spawn(6, wrenchPrefab, coinsPrefab)),
				part("easyC", 0.5f, "procLevelTrigger", spawn(4, coinsPrefab), spawn(9, plierPrefab, coinsPrefab)),
			};
			hardParts = new[]
			{
				part("hardA", 1.5f, "procLevelTrigger", spawn(4, obstaclePrefab, coinsPrefab), spawn(9, obstaclePrefab, coinsPrefab)),
				part("hardB", -1.5f, "procLevelTrigger", spawn(4, plierPrefab, coinsPrefab), spawn(9, wrenchPrefab, coinsPrefab)),
				part("hardC", 0.8f, "procLevelTrigger", spawn(5, coinsPrefab), spawn(9, holePrefab, coinsPrefab)),
			};
			// Precision start and end are the special parts of the precision section. Its end has
			// an extra "endPrecCol" trigger at z 0.5.
			precStart = part("precisionStart", 0.4f, "procLevelTrigger", spawn(5, precItemPrefab));
			precEnd = part("precisionEnd", -0.4f, "procLevelTrigger");
			box(obj("endPrecCol", precEnd, new Vector3(0, 0, 0.5f), "endPrecCol"), new Vector3(8, 2, 0.5f));
		}
	}

	static GameObject plainPrefab(string name)
	{
		GameObject g;
		// On a cache miss the object is made inside an asset scope of its own, so this also works
		// outside buildPrefabs.
		if (!plain.TryGetValue(name, out g))
			using (Host.assetScope()) plain[name] = g = new GameObject(name);
		return g;
	}

	// A hazard 0.5 high; with jumpTag, the trigger above it that a saw jumping over it touches.
	static GameObject killerPrefab(string rootName, string name, string tag, Vector3 size, int layer, string jumpTag = null)
	{
		GameObject r = new GameObject(rootName);
		add<ObjectData>(r, o => o.isPrefabRoot = true);
		GameObject k = obj(name, r, default(Vector3), tag);
		k.layer = layer;
		box(k, size);
		// The jump trigger is centred 1 high and is 0.6 tall, so it covers heights 0.7 to 1.3.
		// That holds the jump's 0.9 and stays clear of the hazard's top at 0.5.
		if (jumpTag != null) box(obj(jumpTag, r, new Vector3(0, 1, 0), jumpTag), new Vector3(size.x, 0.6f, size.z));
		return r;
	}

	static GameObject item(GameObject parent, string name, string tag, Vector3 pos, int layer)
	{
		// Without a parent the item is a new root and `pos` is ignored.
		GameObject g = parent == null ? new GameObject(name) : obj(name, parent, pos);
		g.tag = tag; g.layer = layer;
		SphereCollider s = g.AddComponent<SphereCollider>();
		s.radius = 0.3f; s.isTrigger = true;
		return g;
	}

	// A spawn point at z along the line: the first object, or now and then the alternative.
	static Action<GameObject, Func<float, float>> spawn(float z, GameObject what, GameObject alt = null) => (p, x) =>
	{
		// x(z) places the spawn point on the part's curved line at that z.
		add<ProcPartDetail>(obj("spawn", p, new Vector3(x(z), 0, z)), d =>
		{
			d.instObject = new[] { what };
			d.altObjects = alt == null ? new GameObject[0] : new[] { alt };
			d.randomizeWithAltObject = alt != null;
			// A spawn of the precision item is flagged dontAllowSpecialObject.
			d.dontAllowSpecialObject = what == precItemPrefab;
		});
	};

	// A part partLength long from its origin to its "endPoint" along +z; its line bulges sideways by `bulge`.
	static GameObject part(string name, float bulge, string triggerTag, params Action<GameObject, Func<float, float>>[] spawns)
	{
		GameObject p = new GameObject(name);
		float d = Mathf.Abs(bulge), h = partLength / 2f;
		// The chord is 12 long and the sagitta is |bulge|, so r = (h² + d²) / 2d. For a bulge of
		// 1.2: r = (36 + 1.44) / 2.4 = 15.6, theta = atan2(6, 14.4) ≈ 22.6° and cx = -14.4. Then
		// x(0) = 0 and x(6) = 1.2.
		float r = (h * h + d * d) / (2f * d);
		float theta = Mathf.Atan2(h, r - d) * Mathf.Rad2Deg;
		float cx = bulge > 0 ? d - r : r - d;
		GameObject line = obj("shape", p, new Vector3(cx, 0, h));
		add<MegaShapeArc>(line, a =>
		{
			a.radius = r;
			// A positive bulge puts the centre to the left and the arc around 0°. A negative bulge
			// puts it to the right and the arc around 180°.
			a.from = bulge > 0 ? -theta : 180f + theta;
			a.to = bulge > 0 ? theta : 180f - theta;
		});
		// Sign(bulge) picks the half of the circle that faces the bulge.
		Func<float, float> x = z => cx + Mathf.Sign(bulge) * Mathf.Sqrt(r * r - (z - h) * (z - h));
		obj("endPoint", p, new Vector3(0, 0, partLength));
		// Two solid "killer" walls at x ±3.05, running the whole part length.
		foreach (float side in new[] { -3.05f, 3.05f })
			box(obj("sideKiller", p, new Vector3(side, 0, h), "killer"), new Vector3(1, 2, partLength));
		// The part's trigger sits at z 0.5, 8 wide.
		if (triggerTag != null) box(obj(triggerTag, p, new Vector3(0, 0, 0.5f), triggerTag), new Vector3(8, 2, 0.5f));
		foreach (var s in spawns) s(p, x);
		return p;
	}

	static ProcPart bundle(GameObject parent, string name, params GameObject[] parts) =>
		add<ProcPart>(obj(name, parent), b => b.procParts = parts);

	/// <summary>
	/// Section 0 holds the tutorial, easy and hard bundles. Section 1 reuses the easy parts, with
	/// the precision start and end as its special parts.
	/// </summary>
	static void buildTrack()
	{
		GameObject g = root("ProcLevelManager");
		GameObject s0 = obj("section0", g), s1 = obj("section1", g);
		ProcPart tutorial = bundle(s0, "tutorial", tutA, tutB), easy = bundle(s0, "easy", easyParts), hard = bundle(s0, "hard", hardParts);
		ProcPart precision = bundle(s1, "precision", easyParts);
		ProcSection main = add<ProcSection>(s0, s => { s.pPartTypes = new[] { tutorial, easy, hard }; s.specialParts = new GameObject[0]; });
		ProcSection prec = add<ProcSection>(s1, s => { s.pPartTypes = new[] { precision }; s.specialParts = new[] { precStart, precEnd }; });
		add<ProcLevelManager>(g, m =>
		{
			m.startPart = startPart; m.endPart = endPart;
			m.pSectionTypes = new[] { main, prec };
			m.specialObjects = new[] { cleanItemPrefab, flexItemPrefab };
			// The clean and flex items are picked in sequence.
			m.specialObjectSelectMode = CustomDataType.SelectMode.SEQUENCE;
			m.maxPartCount = 3;
		});
	}

	// The score screen: JigSawScoreScreen in the scene (found by JigSawGlobals) and its view "GUI/JigSawScoreScreen".
	static void buildScoreScreen()
	{
		// JigSawScoreScreen in the scene, with a vacuum cleaner sound child.
		GameObject g = root("scoreScreen");
		SoundManager vac = sounds(obj("vacumCleaner", g), "vacumCleaner");
		add<JigSawScoreScreen>(g, s => { s.secPauseStart = 1f; s.secPauseBetween = 0.5f; s.secPauseDustAnim = 0.5f; s.vacumCleaner = vac; });
	}

	static void buildScoreView()
	{
		// Registered as "GUI/JigSawScoreScreen", tagged "scoreScreen" and placed 1000 units below
		// the world.
		using (Host.assetScope())
		{
			GameObject v = new GameObject("JigSawScoreScreen");
			v.tag = "scoreScreen";
			v.transform.position = new Vector3(0, -1000, 0);
			add<animTexSwitcher>(v, a => a.enabled = false);
			add<AnimationManager>(v, a => { a.animObject = clips(v.AddComponent<Animation>(), "suckIt"); a.enterAnims = new[] { anims("suckIt") }; });
			var values = new List<NumericFiller.NummericObject>();
			foreach (string n in new[] { "sawScore_value", "healthScore_value", "machineStateScore_value", "score_value", "highScore_value" })
				values.Add(new NumericFiller.NummericObject { label = label(v, n, "0"), steps = 20, adaptiveStepsize = true, delimitValue = true, delimitChar = "" });
			add<NumericFiller>(v, f => f.enterObjects = values.ToArray());
			obj("highScoreStamp", v, default(Vector3), "highScoreStamp").AddComponent<Animation>();
			GameObject part = button(v, "participationButton", "Participate", null, "participateNow");
			part.tag = "participationButton";
			button(v, "restartButton", "Restart", null, "restart");
			button(v, "mainMenuButton", "Main menu", null, "loadMainMenu");
			// Inactive buttons are included too. Each button's target is set by the tag name that
			// globalsTag gives for its function name.
			foreach (cButton b in v.GetComponentsInChildren<cButton>(true))
				foreach (MessageDispatcher.MessageAction a in b.mAction)
					foreach (MessageDispatcher.MessageData d in a.mData) d.targetByTagName = globalsTag(d.functionName);
			buildScoreViewEnd(v);
			Resources.register("GUI/JigSawScoreScreen", v);
		}
	}
}
