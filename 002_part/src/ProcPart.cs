/*
 * Holds a named set of piece prefabs that ProcSection uses as one difficulty level.
 */
using System;
using UnityEngine;
using static CustomDataType;

[Serializable]
public class ProcPart : MonoBehaviour {
	public string name;
	public GameObject[] procParts;
}
