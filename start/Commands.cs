// The start program's typed commands: each turns into the input the engine would deliver, or
// prints what the screen would show (see the README for the list).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Commands
{
	const string help = "frames N | seconds S | tap NAME | drag NAME DX | touch X Y | tilt X | key K | hold K | release K | answer BUTTON | cancel | pause | resume | show | quit";

	/// <summary>
	/// Runs one command line; false when the program should end.
	/// </summary>
	public static bool run (string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return true;
		string arg = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
		case "frames": Host.runFrames(int.Parse(arg)); break;
		case "seconds": Host.runSeconds(number(arg)); break;
		case "tap": tap(arg); break;
		case "drag": drag(arg); break;
		case "touch":
			string[] p = arg.Split(' ');
			Input.setTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = new Vector2(number(p[0]), number(p[1])) });
			Host.frame();
			Input.setTouches();
			Host.frame();
			break;
		case "tilt": Input.acceleration = new Vector3(number(arg), 0, 0); break;
		case "key": Input.setKey(key(arg), true); Host.frame(); Input.setKey(key(arg), false); Host.frame(); break;
		case "hold": Input.setKey(key(arg), true); break;
		case "release": Input.setKey(key(arg), false); break;
		case "answer": EtceteraAndroid.answerAlert(arg); Host.frame(); break;
		case "cancel": EtceteraAndroid.cancelAlert(); Host.frame(); break;
		case "pause": Host.applicationPause(true); Host.frame(); break;
		case "resume": Host.applicationPause(false); Host.frame(); break;
		case "show": show(); break;
		case "quit": if (Application.platform == RuntimePlatform.Android) Host.applicationPause(true); return false;
		default: Host.log.WriteLine(help); break;
		}
		return !Host.quitRequested;
	}

	static float number (string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static KeyCode key (string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	/// <summary>
	/// Drags the active object of that name by DX pixels (a slider's full length, 200, moves it from 0 to 1).
	/// </summary>
	static void drag (string arg)
	{
		string[] a = arg.Split(' ');
		GameObject go = (UnityEngine.Object.FindObjectsOfType(typeof(Transform)) as Transform[])
			.Select(t => t.gameObject).FirstOrDefault(g => g.name == a[0] && g.activeInHierarchy);
		if (go == null || a.Length < 2)
			Host.log.WriteLine("no active object named " + a[0]);
		else
			UICamera.drag(go, new Vector2(number(a[1]), 0));
		Host.frame();
	}

	/// <summary>
	/// Taps the active object of that name that a tap can reach (one with a collider first); "NAME N" taps the
	/// N-th of that name (1 = the first, in the order `show` lists them).
	/// </summary>
	public static void tap (string name)
	{
		string[] n = name.Split(' ');
		int nth = n.Length == 2 && int.TryParse(n[1], out nth) ? nth : 1;
		name = n[0];
		GameObject[] hits = (UnityEngine.Object.FindObjectsOfType(typeof(Transform)) as Transform[])
			.Select(t => t.gameObject).Where(g => g.name == name && g.activeInHierarchy).ToArray();
		GameObject go = hits.Where(g => g.GetComponent<Collider>() != null).Skip(nth - 1).FirstOrDefault() ?? (nth == 1 ? hits.FirstOrDefault() : null);
		if (go == null)
		{
			Host.log.WriteLine("no active object named " + name);
			return;
		}
		UICamera.tap(go);
		Host.frame();
	}

	// The saw on the track: its x and heading, the blade's height (a jump), the top's roll (precision steering), its speed,
	// the parts in the window and the difficulty.
	static void showSaw ()
	{
		JigSawController saw = JigSawController.instance;
		Transform t = saw.targetTransform;
		float heading = t.localEulerAngles.y > 180f ? t.localEulerAngles.y - 360f : t.localEulerAngles.y;
		float roll = saw.topTransform.localEulerAngles.z > 180f ? saw.topTransform.localEulerAngles.z - 360f : saw.topTransform.localEulerAngles.z;
		Host.log.WriteLine(string.Format(CultureInfo.InvariantCulture, "  saw: x {0:0.00}  heading {1:0}  height {5:0.00}  roll {6:0}  speed {2:0.00}  parts: {3}  difficulty {4}",
			t.localPosition.x, heading, saw.speed.eValue,
			string.Join(", ", Enumerable.Range(0, 3).Select(i => ProcLevelManager.instance.getPart(i)).Where(p => p != null).Select(p => p.name.Replace("(Clone)", ""))),
			ProcLevelManager.instance.getDiffLevel(), saw.animObject.transform.position.y - t.position.y, roll));
		// What lies on the track in the next 8 units: each thing's x and how far ahead it is.
		string[] things = { "coin", "killer", "hole", "cleanItem", "flexItem", "precisionControlItem" };
		var ahead = (UnityEngine.Object.FindObjectsOfType(typeof(Collider)) as Collider[])
			.Where(c => c.enabled && c.gameObject.activeInHierarchy && things.Contains(c.tag) && c.name != "sideKiller")
			.Select(c => new { c.name, p = c.transform.position - t.position })
			.Where(a => a.p.z > -0.2f && a.p.z < 8f).OrderBy(a => a.p.z).Take(8)
			.Select(a => string.Format(CultureInfo.InvariantCulture, "{0} x {1:0.0} +{2:0.0}", a.name, a.p.x + t.localPosition.x, a.p.z));
		Host.log.WriteLine("  ahead: " + string.Join(", ", ahead));
	}

	/// <summary>
	/// Prints the game's state and, on the active screens, each label's text and each button.
	/// </summary>
	public static void show ()
	{
		// While "emptyLevel" loads (the loading tip) there is no game to ask; asking would make one.
		bool inGame = UnityEngine.Object.FindObjectOfType(typeof(GameGlobals)) != null;
		if (!inGame)
			Host.log.WriteLine("loading " + Application.loadedLevelName);
		else
		{
			Host.log.WriteLine("status: " + GameGlobals.instance.getGameStatus()
				+ "  score: " + JigSawGlobals.instance.getScore()
				+ "  life: " + JigSawGlobals.instance.getLifeStatus().ToString("0.00", CultureInfo.InvariantCulture)
				+ "  coins: " + ResourceManager.instance.getResourceValue("coin"));
			if (GameGlobals.instance.getGameStatus() == GameGlobals.GameStatus.RUNNING)
				showSaw();
			if (GameGlobals.instance.getGameStatus() == GameGlobals.GameStatus.PREPARING && GameObject.Find("globalMusic").audio.isPlaying)
				Host.log.WriteLine("  music: " + GameObject.Find("globalMusic").audio.clip.name);
			if (GameObject.FindGameObjectWithTag("highScoreStamp") is GameObject stamp && stamp.animation.isPlaying)
				Host.log.WriteLine("  stamp: new high score");
		}
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)) as UILabel[])
		{
			if (label.gameObject.activeInHierarchy && label.enabled && !string.IsNullOrEmpty(label.text))
				Host.log.WriteLine("  label " + label.name + ": " + label.text + (label.font != null ? "  (font " + label.font.name + ")" : ""));
		}
		foreach (UIFilledSprite bar in UnityEngine.Object.FindObjectsOfType(typeof(UIFilledSprite)) as UIFilledSprite[])
		{
			if (bar.gameObject.activeInHierarchy)
				Host.log.WriteLine("  bar " + bar.name + ": " + bar.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
		}
		foreach (UITexture picture in UnityEngine.Object.FindObjectsOfType(typeof(UITexture)) as UITexture[])
		{
			if (picture.gameObject.activeInHierarchy && picture.mainTexture != null)
				Host.log.WriteLine("  picture " + picture.name + ": " + picture.mainTexture.width + "x" + picture.mainTexture.height);
		}
		foreach (UICheckbox box in UnityEngine.Object.FindObjectsOfType(typeof(UICheckbox)) as UICheckbox[])
		{
			if (box.gameObject.activeInHierarchy)
				Host.log.WriteLine("  checkbox " + box.name + ": " + (box.isChecked ? "on" : "off"));
		}
		foreach (UISlider slider in UnityEngine.Object.FindObjectsOfType(typeof(UISlider)) as UISlider[])
		{
			if (slider.gameObject.activeInHierarchy)
				Host.log.WriteLine("  slider " + slider.name + ": " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture)
					+ "  (master volume " + AudioListener.volume.ToString("0.00", CultureInfo.InvariantCulture) + ")");
		}
		foreach (ProgressIndicator tier in UnityEngine.Object.FindObjectsOfType(typeof(ProgressIndicator)) as ProgressIndicator[])
		{
			int on = tier.transform.Cast<Transform>().Count(c => c && c.name.StartsWith(tier.activeObjectType.name));
			if (tier.gameObject.activeInHierarchy && tier.transform.childCount > 2)
				Host.log.WriteLine("  tier: " + on + " / " + tier.maxCount);
		}
		CraneController crane = UnityEngine.Object.FindObjectOfType(typeof(CraneController)) as CraneController;
		if (inGame && GameGlobals.instance.getGameStatus() == GameGlobals.GameStatus.RUNNING)
			Host.log.WriteLine("  saw mode: " + JigSawController.instance.getGamePlayMode() + (crane != null && crane.craneObject.activeSelf ? ", crane shown" : "")
				+ "  mode counts: clean " + GameGlobals.instance.getCleanModeCount() + ", flex " + GameGlobals.instance.getFlexModeCount()
				+ ", precision " + GameGlobals.instance.getPrecisionControlModeCount());
		List<string> buttons = new List<string>();
		foreach (cButton button in UnityEngine.Object.FindObjectsOfType(typeof(cButton)) as cButton[])
		{
			if (button.gameObject.activeInHierarchy)
				buttons.Add(button.name + (button.label != null && button.label.color.a < 1 ? " (greyed)" : ""));
		}
		Host.log.WriteLine("  buttons: " + string.Join(", ", buttons));
		if (EtceteraAndroid.pendingAlert != null)
			Host.log.WriteLine("  alert open (answer BUTTON | cancel)");
	}
}
