// Opens the start program's scene for a test, as the program does, with its own PlayerPrefs file.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static void open (Action beforeOpen = null)
	{
		Host.reset();
		UICamera.selectedObject = null;
		FlurryAndroid.logged.Clear();
		EtceteraAndroid.reset();
		Everyplay.reset();
		// A new start of the app: dBoxManager's templates are static and filled with Add.
		((System.Collections.IDictionary)typeof(dBoxManager).GetField("dialogBoxTypes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
		UnityEngine.Random.seed = 1;
		PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "jigsaw-test-" + Guid.NewGuid() + ".txt");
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
