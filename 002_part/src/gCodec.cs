using UnityEngine;
using System.Collections;

/// <summary>
/// Saves int tables in PlayerPrefs, each under its table name ("sval", "aval", "achval"), with
/// every value encoded; also the int/float codec the Encoded and Faked types run on. The key
/// parts p1..p3 of the score link are set from outside (inspector or start program).
/// </summary>
public class gCodec : Singleton<gCodec> {

	public string p1 = string.Empty;
	public string p2 = string.Empty;
	public string p3 = string.Empty;
	
	/// <summary>
	/// Collects the values of the next save; createNewTable starts it empty.
	/// </summary>
	private static Hashtable newTable = new Hashtable();
	
	private const char entrySeparator = ';';
	private const char valueSeparator = '=';
	
	
	public static void createNewTable () {
		newTable = new Hashtable();
	}
	
	/// <summary>
	/// A key added twice keeps the last value.
	/// </summary>
	public static void addValue (string key, int value) {
		newTable[key] = value;
	}
	
	/// <summary>
	/// Merges the new table into the stored one: its keys are added or overwritten, all other
	/// stored keys stay. The new table is empty afterwards.
	/// </summary>
	public static void save (string table) {
		Hashtable stored = load(table);
		if (stored == null) {
			stored = new Hashtable();
		}
		foreach (DictionaryEntry entry in newTable) {
			stored[entry.Key] = entry.Value;
		}
		
		System.Text.StringBuilder data = new System.Text.StringBuilder();
		foreach (DictionaryEntry entry in stored) {
			string key = (string)entry.Key;
			if (data.Length > 0) {
				data.Append(entrySeparator);
			}
			data.Append(System.Uri.EscapeDataString(key));
			data.Append(valueSeparator);
			data.Append(nE((int)entry.Value, keyFor(key)));
		}
		PlayerPrefs.SetString(table, data.ToString());
		PlayerPrefs.Save();
		
		newTable = new Hashtable();
	}
	
	/// <summary>
	/// Returns null for a table never saved; values come back as boxed ints. Broken entries are
	/// skipped.
	/// </summary>
	public static Hashtable load (string table) {
		if (!PlayerPrefs.HasKey(table)) {
			return null;
		}
		Hashtable result = new Hashtable();
		string data = PlayerPrefs.GetString(table);
		foreach (string entry in data.Split(entrySeparator)) {
			int split = entry.IndexOf(valueSeparator);
			if (split <= 0) {
				continue;
			}
			string key = System.Uri.UnescapeDataString(entry.Substring(0, split));
			int value;
			if (int.TryParse(entry.Substring(split + 1), out value)) {
				result[key] = nD(value, keyFor(key));
			}
		}
		return result;
	}
	
	/// <summary>
	/// Per-key code in 99..9998, the range the Encoded types draw theirs from.
	/// </summary>
	private static int keyFor (string key) {
		int sum = 0;
		foreach (char c in key) {
			sum += c;
		}
		return 99 + sum % 9900;
	}
	
	
	//******************* codec: nD undoes nE, fD undoes fE, for the same code *******************
	public static int nE (int value, int code) {
		return unchecked((value ^ code) + code);
	}
	
	public static int nD (int value, int code) {
		return unchecked(value - code) ^ code;
	}
	
	/// <summary>
	/// Flips low mantissa bits only, so a finite float stays finite and the round trip is exact.
	/// </summary>
	public static float fE (float value, int code) {
		return System.BitConverter.Int32BitsToSingle(System.BitConverter.SingleToInt32Bits(value) ^ (code & 0x7FFFFF));
	}
	
	public static float fD (float value, int code) {
		return fE(value, code);
	}
	
	/// <summary>
	/// Per-field code of the score link: each sign and digit becomes a letter, so a field holds no
	/// character of the query syntax and reads as one token. Other characters stay as they are.
	/// </summary>
	public static string aC (string value) {
		const string plain = "-0123456789";
		const string coded = "xmqwertzuio";
		System.Text.StringBuilder result = new System.Text.StringBuilder();
		foreach (char c in value) {
			int index = plain.IndexOf(c);
			result.Append(index >= 0 ? coded[index] : c);
		}
		return result.ToString();
	}
}
