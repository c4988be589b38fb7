using UnityEngine;

/// <summary>
/// The float the game keeps its times and speeds in: held twice and checked as FakedSaveFloat
/// does, so a mismatch flags the game. A new SaveFloat reads 0.
/// </summary>
public class SaveFloat : FakedSaveFloat {

	public SaveFloat () : base() {
	}
	
	public SaveFloat (float initValue) : base(initValue) {
	}
}
