// Opens the start program's scene for a test, as the program does, with its own PlayerPrefs file; what a test
// made in the temp folder is removed after it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: Play.RemoveMade]

public static class Play
{
	// PlayerPrefs files and data folders of the running test.
	public static readonly List<string> made = new List<string>();

	public class RemoveMade : Xunit.Sdk.BeforeAfterTestAttribute
	{
		public override void After (MethodInfo test)
		{
			foreach (string path in made)
				if (Directory.Exists(path)) Directory.Delete(path, true); else File.Delete(path);
			made.Clear();
		}
	}

	public static void open (Action beforeOpen = null)
	{
		Host.reset();
		UICamera.selectedObject = null;
		FlurryAndroid.logged.Clear();
		EtceteraAndroid.reset();
		Everyplay.reset();
		// A new start of the app: dBoxManager's templates are static and filled with Add.
		((System.Collections.IDictionary)typeof(dBoxManager).GetField("dialogBoxTypes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		UnityEngine.Random.seed = 1;
		PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "jigsaw-test-" + Guid.NewGuid() + ".txt");
		made.Add(PlayerPrefs.filePath);
		if (beforeOpen != null)
			beforeOpen();
		Scene.open();
		Host.runSeconds(0.5f);
	}

	public static GameObject find (string name)
	{
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)) as Transform[])
			if (t.name == name)
				return t.gameObject;
		return null;
	}
}
