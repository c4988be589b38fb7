// The head start's crane: CraneController with the crane it shows over the saw (its base follows the saw's x)
// and the "moveIn" animation it plays.
using UnityEngine;

public static partial class Scene
{
	static void buildCrane()
	{
		GameObject g = root("crane");
		GameObject crane = obj("craneObject", g, new Vector3(0, 3, 0));
		GameObject craneBase = obj("craneBase", crane);
		add<AnimationManager>(g, a => { a.animObject = clips(crane.AddComponent<Animation>(), "moveIn"); a.enterAnims = new[] { anims("moveIn") }; });
		add<CraneController>(g, c => { c.craneObject = crane; c.craneBaseObject = craneBase; });
	}

	// A mode bar's colour, red when empty to green when full, as the clean bar's.
	static ColorManager barColor(UIFilledSprite bar) =>
		add<ColorManager>(bar.gameObject, c => { c.initOnStart = true; c.color = new[] { Color.red, Color.green }; });
}
