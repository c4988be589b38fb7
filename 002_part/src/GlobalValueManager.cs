/*
 * Keeps a static key-to-string table shared by every caller for the life of the program.
 * getStringValue returns an empty string for an unknown key instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalValueManager {

	private static Dictionary<string, string> stringValues = new Dictionary<string, string>();
	
	public static void addStringValue(string key, string str){
		stringValues.AddOrUpdate(key,str);
	}
	
	public static string getStringValue(string key){
		if (stringValues.ContainsKey(key)){
			return stringValues[key];
		}
		return string.Empty;
	}
}
