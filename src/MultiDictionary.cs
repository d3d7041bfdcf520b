using System.Collections.Generic;

/// <summary>
/// Helper class that allows to have multiple values for one key, by keeping a List for each key value.
/// </summary>
/// <typeparam name="TKey">Key type.</typeparam>
/// <typeparam name="TValue">Value type.</typeparam>
public sealed class MultiDictionary<TKey, TValue> : Dictionary<TKey, List<TValue>>
{
	/// <summary>
	/// Add the specified key and value to the dictionary.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public void Add(TKey key, TValue value)
	{
		// Appends to the existing list for a known key, so duplicate values under one key are kept
		// in order.
		if (this.ContainsKey(key))
		{
			var list = this[key];
			list.Add(value);
		}
		else
		{
			var list = new List<TValue>();
			list.Add(value);
			// base.Add is needed; this.Add(key, list) would resolve to the dictionary overload but
			// reads ambiguously beside the new one.
			base.Add(key, list);
		}
	}
}
