/*
 * Serializable pair of a nameID and its addStrength values.
 */
using UnityEngine;

[System.Serializable]
public class strengthBarAddData {
	public int nameID;
	public int[] addStrength;
}
