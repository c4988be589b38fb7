using UnityEngine;

/// <summary>
/// Placed in each scene; LevelIndexManager reads its build index and name from here.
/// </summary>
public class LevelInfo : MonoBehaviour
{
	public int loadedLevel;
	public string loadedLevelName;
}
