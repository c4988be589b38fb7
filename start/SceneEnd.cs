// The end of a run (jobs 10-14): gCodec with the score link's key parts (the --key setting split in three), and
// what the score-screen view needs besides its counters: the stamp's clip, the dust and pipe objects that the
// skip button ("Button_EndNumFiller" -> JigSawScoreScreen.endAnimation) removes, and the participation button
// going through AskForUpdateManager.
using System.Linq;
using UnityEngine;

public static partial class Scene
{
	static void buildCodec()
	{
		int n = scoreKey.Length;
		add<gCodec>(root("gCodec"), c =>
		{
			c.p1 = scoreKey.Substring(0, n / 3);
			c.p2 = scoreKey.Substring(n / 3, n / 3);
			c.p3 = scoreKey.Substring(2 * (n / 3));
		});
		add<ObjectData>(roots.First(r => r.name == "scoreScreen"), o => o.registerObjectByName = "jigSawScoreScreen");
	}

	static void buildScoreViewEnd(GameObject view)
	{
		// The stamp stays on the screen once it has come down.
		view.transform.Find("highScoreStamp").animation.AddClip(new AnimationClip { length = 1000f }, "stamp");
		obj("sawDust", view, default(Vector3), "SawDust_BG").AddComponent<UISprite>();
		obj("suckPipe", view, default(Vector3), "suckPipeAnm").AddComponent<Animation>();
		GameObject skip = button(view, "skipButton", "Skip", null, "endAnimation");
		skip.GetComponent<cButton>().deactivateSelfAfterAction = true;
		skip.GetComponent<cButton>().mAction[0].mData[0].targetFromObjectManager = "jigSawScoreScreen";
		add<ObjectData>(skip, o => o.registerObjectByName = "Button_EndNumFiller");
		MessageDispatcher.MessageData part = view.transform.Find("participationButton").GetComponent<cButton>().mAction[0].mData[0];
		part.functionName = "askForUpdateBeforeParticipate";
		part.targetByObjectType = CustomDataType.ObjectType.AskForUpdateManager;
	}
}
