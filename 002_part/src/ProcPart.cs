using System;
using UnityEngine;
using CustomDataType;

[Serializable]
public class ProcPart : MonoBehaviour {
	/// <summary>
	/// Hides Object.name on this component.
	/// </summary>
	public string name;
	public GameObject[] procParts;
}
