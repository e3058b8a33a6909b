/*
 * JSON helpers that turn a node into a list through a converter, either from keys "0", "1", ... or
 * from an array field.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Utils
{
	internal static class JSONNodeExtensions
	{
		const int MAX_DICT_ENTRIES_PARSED = 10000;

		/// <summary>
		/// Stops at the first missing key or after 10000 entries; keys 0, 1 and 3 yield two items.
		/// </summary>
		public static List<TValue> ToList<TValue>(this JSONNode dict, Func<JSONNode, TValue> converter, string format = "{0}")
		{
			List<TValue> result = new List<TValue>();
			for (int i = 0; i < MAX_DICT_ENTRIES_PARSED; i++)
			{
				string key = string.Format(format, i);
				if (!dict.HasKey(key))
				{
					break;
				}

				TValue value = converter(dict.GetNode(key, null));
				result.Add(value);
			}

			return result;
		}

		/// <summary>
		/// A null collection gives an empty list.
		/// </summary>
		public static List<T> GetArrayAsList<T>(this JSONNode dict, string arrayName, Func<JSONNode, T> converter)
		{
			List<T> result = new List<T>();
			JSONArray array = dict.GetCollection(arrayName);

			if (array != null) 
			{
				foreach (JSONNode node in array)
				{
					T value = converter (node);
					result.Add (value);
				}
			}

			return result;
		}
	}
}
