/*
 * Holds an Inspector-editable list of entries, each with a prefix, a dbField and a suffix string.
 */
using UnityEngine;

public class DataGridFieldSelector : MonoBehaviour {
	
	public fieldSelector[] fieldSelection;
	
	[System.Serializable]
	public class fieldSelector {
		public string	prefix;
		public string	dbField;
		public string	suffix;
	}
	
	
}
