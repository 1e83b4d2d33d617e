/*
 * Copies a Hashtable into a typed Dictionary, casting each key and value; a mismatched type throws
 * InvalidCastException.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class PlaytomicLegacyUtil
{
	public static Dictionary<K,V> HashtableToDictionary<K,V>(Hashtable table) 
	{
		return table
		  .Cast<DictionaryEntry>()
		  .ToDictionary(kvp => (K)kvp.Key, kvp => (V)kvp.Value);
	}
}
