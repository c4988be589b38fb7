/*
 * Holds a section's difficulty bundles and special pieces, plus the current difficulty index into
 * pPartTypes.
 */
using System;
using UnityEngine;

[Serializable]
public class ProcSection : MonoBehaviour {
	
	public GameObject[] specialParts;
	public bool loopDiffLevel;
	public int loopStart;
	
	int _diffLevel;
	public int diffLevel {
		get {
			return _diffLevel;
		}
		// With looping, any value past the last bundle jumps to loopStart (3 bundles, loopStart 1:
		// 3 becomes 1). Otherwise the value is clamped to 0..Length-1.
		set {
			_diffLevel = value;
			
			if(loopDiffLevel) {
				if(_diffLevel >= pPartTypes.Length)
					_diffLevel = loopStart;
			}
			else {
				if(pPartTypes != null && pPartTypes.Length > 0) 
					_diffLevel = Mathf.Clamp(_diffLevel, 0, pPartTypes.Length-1);
			}
			Debug.Log("_diffLevel " + _diffLevel);
		}
	}
	
	ProcPart _currentProcPartDiffBundle;
	public ProcPart currentProcPartDiffBundle {
		get {
			return pPartTypes[diffLevel];
		}
	}
	
	public ProcPart[] pPartTypes;
	
	public void resetObject() {
		diffLevel = 0;
	}
}
