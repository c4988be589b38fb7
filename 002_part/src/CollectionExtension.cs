/*
 * Sets a dictionary entry, adding the key if absent or overwriting its existing value.
 */
using System.Collections.Generic;

public static class CollectionExtension
{
	public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue val)
	{
		if (dict.ContainsKey(key)) {
			dict[key] = val;
		} else {
			dict.Add(key, val);
		}
	}
}
