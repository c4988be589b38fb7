/*
 * String helpers for null-or-empty tests and for picking one piece out of a string split on a
 * single character.
 */
using UnityEngine;

public static class StringExtension
{
	public static bool notNullOrEmpty(this string val)
	{
		if (val != null && val != string.Empty) { return true; }
		return false;
	}
	
	public static bool isNullOrEmpty(this string val)
	{
		if (val == null) { return true; }
		if (val == string.Empty) { return true; }
		return false;
	}
	
	/// <summary>
	/// For example "a,b,c" split on ',' returns "c"; a string without the character comes back
	/// whole.
	/// </summary>
	public static string getLastStringAfterSplit(this string val, char splitChar)
	{
		string[] strlist = val.Split(splitChar);
		if (strlist.Length > 0) { return strlist[strlist.Length -1]; }
		
		return string.Empty;
	}
	public static string getFirstStringAfterSplit(this string val, char splitChar)
	{
		string[] strlist = val.Split(splitChar);
		if (strlist.Length > 0) { return strlist[0]; }
		
		return string.Empty;
	}
	
	/// <summary>
	/// For "a,b,c" with index 1 this returns "b"; an index at or past the piece count returns an
	/// empty string.
	/// </summary>
	public static string getStringByIndexAfterSplit(this string val, char splitChar, int index)
	{
		string[] strlist = val.Split(splitChar);
		if (strlist.Length > 0) {
			if (index > 0 && index < strlist.Length) { return strlist[index]; }
		}
		
		return string.Empty;
	}
}
