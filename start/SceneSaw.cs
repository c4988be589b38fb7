// The saw: JigSawController with its inspector references (cameras, meshes, colliders, particles, sounds,
// value transforms, the cut line) and the trigger forwarding to triggerEntered.
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Height of the top's pivot above the blade. animObject and precCol sit at -pivot under the
	/// top, which puts them level with the handler, and the animation curves are written against
	/// this value.
	/// </summary>
	const float pivot = 1f;

	/// <summary>
	/// Hierarchy: jigSaw, then sawMover, then handler, then top, then animObject. The controller
	/// moves sawMover (targetTransform); the camera, particles and sounds hang under sawMover and
	/// follow it. Returns the controller so that JigSawGlobals can point to it.
	/// </summary>
	static JigSawController buildSaw(Animation zoomAnim)
	{
		GameObject saw = root("jigSaw", null, new Vector3(0, 0, 2));
		GameObject mover = obj("sawMover", saw);
		GameObject handler = obj("handler", mover);
		// The top rolls (precision mode) about a point `pivot` above the blade, so the roll swings precCol sideways.
		GameObject top = obj("top", handler, new Vector3(0, pivot, 0));
		GameObject anim = obj("animObject", top, new Vector3(0, -pivot, 0));
		Animation animation = anim.AddComponent<Animation>();
		// Main collider of radius 0.1. precCol is bigger, at 0.25, and both forward what they
		// touch to the saw root.
		SphereCollider main = anim.AddComponent<SphereCollider>();
		main.radius = 0.1f;
		forwardTriggers(anim, saw);
		GameObject precCol = obj("precCol", top, new Vector3(0, -pivot, 0));
		precCol.AddComponent<SphereCollider>().radius = 0.25f;
		forwardTriggers(precCol, saw);
		GameObject sawMesh = obj("jigSawMesh", anim), flexMesh = obj("flexMesh", anim);
		GameObject tube = obj("tube", anim), blade = obj("saw", anim);

		// Under the mover, so the camera follows the saw; it is tagged "MainCamera".
		GameObject cam = obj("MainCamera", mover, new Vector3(0, 1.5f, -4), "MainCamera");
		cam.AddComponent<Camera>();
		add<TweenRotation>(cam, t => t.enabled = false);

		AnimationManager animManager = add<AnimationManager>(anim, a =>
		{
			// Four empty clips on animObject, one AnimationManager entry per clip name.
			a.animObject = clips(animation, "jump", "collision", "headStartMoveUp", "headStartMoveDown");
			a.enterAnims = new[] { anims("jump"), anims("collision"), anims("headStartMoveUp"), anims("headStartMoveDown") };
		});
		// The jump lifts the blade 0.9 over the track, clear of the obstacles and holes (0.5 high) and into the jump
		// triggers above them, and brings it back within the jump's 0.8 s; a hit puts it back down.
		animation["jump"].clip.SetCurve("", typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0, -pivot),
			new Keyframe(0.15f, 0.9f - pivot), new Keyframe(0.6f, 0.9f - pivot), new Keyframe(0.8f, -pivot)));
		// The keys are in the top's space, where -pivot puts the blade level with the handler. The
		// jump keys -1, -0.1, -0.1 and -1 therefore give heights of 0, 0.9, 0.9 and 0. Collision
		// holds -1 from 0 to 1 s, which cancels any jump height.
		animation["collision"].clip.SetCurve("", typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0, -pivot), new Keyframe(1, -pivot)));
		// A separate manager for the tube's "reload" clip.
		AnimationManager meshAnim = add<AnimationManager>(tube, a => { a.animObject = clips(tube.AddComponent<Animation>(), "reload"); a.enterAnims = new[] { anims("reload") }; });

		GameObject fx = obj("particles", mover);
		ParticleSystem deco = particles(fx, "deco"), dust = particles(fx, "dust"), stars = particles(fx, "stars"), dustBack = particles(fx, "dustBack");
		// Both transform effects start switched off and get their own ParticleSystem on their own
		// child.
		ParticleController transformFx = add<ParticleController>(obj("transformFx", fx), p => { p.particleSystem = p.gameObject.AddComponent<ParticleSystem>(); p.startOn = false; });
		ParticleController stripesFx = add<ParticleController>(obj("stripesFx", fx), p => { p.particleSystem = p.gameObject.AddComponent<ParticleSystem>(); p.startOn = false; });

		GameObject snd = obj("sounds", mover);
		// Made before the controller so it starts first: a restart ("startFast") starts the run in JigSawController.Start.
		SoundManager basicSound = soundObj(snd, "basic", "saw", "sawIdle");
		// Every reference handed over here was built above. This setter runs before the saw root
		// wakes, so the controller sees all of them in its Awake.
		var c = add<JigSawController>(saw, j =>
		{
			j.targetTransform = mover.transform;
			j.transitionType = CustomDataType.tDirection.FORWARD;
			j.transitionSpace = CustomDataType.tSpace.GLOBAL;
			j.translateOnUpdate = false;
			j.mainCamTransform = cam.transform; j.topTransform = top.transform; j.handler = handler.transform;
			j.precCol = precCol; j.animObject = anim;
			j.meshGlowObject = obj("meshGlow", anim);
			j.presentationObject = obj("presentation", saw);
			j.introSceneParticles = obj("introParticles", saw);
			j.camZoomToStartAnim = zoomAnim;
			j.mainWood_GUI = mainWood;
			j.animManager = animManager; j.meshAnimManager = meshAnim;
			j.jigSawMeshObject = sawMesh; j.flexMeshObject = flexMesh; j.flexMesh = flexMesh;
			j.tubeObject = tube; j.sawObject = blade; j.playerMainCollider = main;
			j.flexSpeed = 2f; j.scoreDistanceThreshold = 1f; j.cleanModeMagnetStrength = 2f;
			j.diffLevelThreshold = 5; j.sectionThreshold = 1;
			j.summonItemAfterDuration = 20f;
			j.precModeHudStartingSeconds = 42; j.precModMinusPerRound = 2;
			j.cleanModeScoreTarget = 100; j.flexModeScoreTarget = 100;
			j.inputThreshold = 0.7f; j.rotSpeed = 8f; j.inputInterpolationSamples = 5;
			j.shapeMaterial = new Material((Shader)null);
			j.shapeColorGood = Color.green; j.shapeColorBad = Color.red;
			j.goodColor = Color.green; j.midColor = Color.yellow; j.badColor = Color.red;
			j.pSystemDeco = deco; j.pSystemDust = dust; j.pSystemStars = stars; j.pSystemDustBack = dustBack;
			j.pSystemTransform = transformFx; j.pSystemTransformStripes = stripesFx;
			j.emitDustAfter = 5f; j.dustEmissionAddSpeed = 1f; j.minDustEmissionRate = 5f; j.maxDustEmissionRate = 20f;
			// Lasts 0.8 s like the jump clip. The curve rises to 1 halfway through and falls back
			// to 0.
			j.jumpTranslation = valueTransform(saw, "jump", 0.8f, 0f, 2f, new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0)));
			j.camBackTranslation = valueTransform(saw, "camBack", 1f, -4f, -6f);
			j.camFOVTranslation = valueTransform(saw, "camFOV", 1f, 60f, 75f);
			j.magnetMovePowerTranslation = valueTransform(saw, "magnetMovePower", 5f, 0f, 1f);
			// Starts and ends at 1.
			j.jigSawScaleFake = valueTransform(saw, "scaleFake", 1.5f, 1f, 1f);
			j.jigSawBasicSound = basicSound;
			j.jigSawSubSound = soundObj(snd, "sub", "saw");
			j.jigSawHitEnemy = soundObj(snd, "hitEnemy", "hitObstacleSound");
			j.clickAndCLeanSound = soundObj(snd, "clickAndClean", "vacumCleaner_0", "vacumCleaner_1", "vacumCleaner_2", "vacumCleaner_3");
			j.enemyVsCncSound = soundObj(snd, "enemyVsCnc", "enemyVsCnC");
			j.plingSound = soundObj(snd, "pling", "cncPling");
			j.breathSound = soundObj(snd, "breath", "breathSound");
			j.coughing = soundObj(snd, "coughing", "coughing");
			j.coinSound = soundObj(snd, "coin", "coinPling");
			j.flexAct = soundObj(snd, "flexAct", "act", "deact", "flexWall");
			j.basicSawSoundMin = 0.3f; j.basicSawSoundMax = 1f;
			j.sawSoundMin = 0.3f; j.sawSoundMax = 1f;
			// plainPrefab returns the objects cached under these names by buildPrefabs during
			// register, not new ones.
			j.precModeInit = plainPrefab("precModeInit");
			j.precModeHint = plainPrefab("precModeHint");
		});
		// The trail follows the mover; at most 30 segments of 0.05 each.
		add<MeshTrailExtruder>(saw, m => { m.createOnUpdate = true; m.targetTransform = mover.transform; m.material = new Material((Shader)null); m.maxSegmentCount = 30; m.segmentLength = 0.05f; });
		return c;
	}

	// The saw's colliders send what they touch to JigSawController.triggerEntered.
	static void forwardTriggers(GameObject g, GameObject saw)
	{
		add<TriggerManager>(g, t =>
		{
			// Reacts to tag "all" and passes the touched collider along with "triggerEntered".
			t.triggerOnlyByTag = "all"; t.sendCollider = true;
			t.mAction = new[] { new MessageDispatcher.MessageAction { actionName = "trigger",
				mData = new[] { new MessageDispatcher.MessageData { functionName = "triggerEntered", target = saw } } } };
		});
	}

	/// <summary>
	/// One clip of the same name at speed 1, with an empty event function name.
	/// </summary>
	static AnimationManager.animData anims(string name) => new AnimationManager.animData
	{
		animName = name, anims = new[] { name }, animSpeed = 1f, aEvent = new AnimationManager.animEvent { functionName = "" },
	};

	static Animation clips(Animation a, params string[] names)
	{
		// Adds an empty clip per name; "jump" and "collision" get their curves afterwards in
		// buildSaw.
		foreach (string n in names) a.AddClip(new AnimationClip(), n);
		return a;
	}

	static ParticleSystem particles(GameObject parent, string name) => obj(name, parent).AddComponent<ParticleSystem>();
}
