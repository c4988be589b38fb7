// The start program's typed commands: each turns into the input the engine would deliver, or
// prints what the screen would show (see the README for the list).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Commands
{
	const string help = "frames N | seconds S | tap NAME | touch X Y | tilt X | key K | hold K | release K | answer BUTTON | cancel | pause | resume | show | quit";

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
		case "quit": return false;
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
	/// Taps the active object of that name that a tap can reach (one with a collider first).
	/// </summary>
	public static void tap (string name)
	{
		GameObject[] hits = (UnityEngine.Object.FindObjectsOfType(typeof(Transform)) as Transform[])
			.Select(t => t.gameObject).Where(g => g.name == name && g.activeInHierarchy).ToArray();
		GameObject go = hits.FirstOrDefault(g => g.GetComponent<Collider>() != null) ?? hits.FirstOrDefault();
		if (go == null)
		{
			Host.log.WriteLine("no active object named " + name);
			return;
		}
		UICamera.tap(go);
		Host.frame();
	}

	/// <summary>
	/// Prints the game's state and, on the active screens, each label's text and each button.
	/// </summary>
	public static void show ()
	{
		Host.log.WriteLine("status: " + GameGlobals.instance.getGameStatus()
			+ "  score: " + JigSawGlobals.instance.getScore()
			+ "  life: " + JigSawGlobals.instance.getLifeStatus().ToString("0.00", CultureInfo.InvariantCulture)
			+ "  coins: " + ResourceManager.instance.getResourceValue("coin"));
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)) as UILabel[])
		{
			if (label.gameObject.activeInHierarchy && label.enabled && !string.IsNullOrEmpty(label.text))
				Host.log.WriteLine("  label " + label.name + ": " + label.text);
		}
		List<string> buttons = new List<string>();
		foreach (cButton button in UnityEngine.Object.FindObjectsOfType(typeof(cButton)) as cButton[])
		{
			if (button.gameObject.activeInHierarchy)
				buttons.Add(button.name);
		}
		Host.log.WriteLine("  buttons: " + string.Join(", ", buttons));
		if (EtceteraAndroid.pendingAlert != null)
			Host.log.WriteLine("  alert open (answer BUTTON | cancel)");
	}
}
