using UnityEngine;

/// <summary>
/// The int the game keeps its counters and saved values in: encoded and checked as FakedSaveInt
/// does, so a mismatch flags the game. A new SaveInt reads 0.
/// </summary>
public class SaveInt : FakedSaveInt {

	public SaveInt () : base() {
	}
	
	public SaveInt (int initValue) : base(initValue) {
	}
}
