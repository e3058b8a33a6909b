/*
 * Dictionary helpers: get-or-add in three forms sharing one private routine, random key or value
 * through the list extensions, the maximum value, and reading entries keyed "0", "1", ... into a
 * list.
 */
using System;
using System.Collections.Generic;


namespace Alsanor.Utils
{
	public static class DictionaryExtensions
	{
		const int MAX_DICT_ENTRIES_PARSED = 10000;

		private delegate T CreateValue<T>();

		public static TValue EnsureValue<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key) where TValue : new()
		{
			return EnsureValue(dict, key, () => new TValue());
		}

		public static TValue EnsureValue<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, Type type)
		{
			// Builds the runtime type through its parameterless constructor and casts it to
			// TValue.
			return EnsureValue(dict, key, () => (TValue)Activator.CreateInstance(type));
		}

		/// <summary>
		/// The given value is stored only when the key is missing; an existing entry is returned
		/// unchanged.
		/// </summary>
		public static TValue EnsureValue<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue value)
		{
			return EnsureValue(dict, key, () => value);
		}

		/// <summary>
		/// The factory runs only for a missing key, so nothing is built when the key already
		/// exists.
		/// </summary>
		private static TValue EnsureValue<TKey, TValue>(IDictionary<TKey, TValue> dict, TKey key, CreateValue<TValue> createValue)
		{
			if (!dict.ContainsKey(key))
			{
				dict[key] = createValue();
			}

			return dict[key];
		}

		/// <summary>
		/// Copies the keys to a new list on each call, then picks one with ListExtensions.Random.
		/// </summary>
		public static TKey RandomKey<TKey, TValue>(this IDictionary<TKey,TValue> dict)
		{
			List<TKey> keyList = new List<TKey>(dict.Keys);
			return keyList.Random();
		}
		
		public static TValue RandomValue<TKey, TValue>(this IDictionary<TKey,TValue> dict)
		{
			TKey key = dict.RandomKey();
			return dict[key];
		}

        /// <summary>
        /// Linear scan with CompareTo; on ties the earliest value in enumeration order is kept, and
        /// an empty dictionary throws ArgumentException.
        /// </summary>
        public static TValue MaxValue<TKey, TValue>(this IDictionary<TKey, TValue> dict) where TValue : IComparable
        {
            List<TValue> dictValues = new List<TValue>(dict.Values);
            if (dictValues.Count == 0)
            {
                throw new ArgumentException("Dictionary needs atleast one element to find max value. Your dictionary is empty!");
            }

            TValue max = dictValues[0];
            if (dictValues.Count > 1)
            {
                for (int i = 1; i < dictValues.Count; i++)
                {
                    if (max.CompareTo(dictValues[i]) < 0)
                    {
                        max = dictValues[i];
                    }
                }
            }

            return max;
        }

        /// <summary>
        /// Example: format "item{0}" reads item0, item1, ... and stops at the first missing key or
        /// after 10000 entries, so a gap ends the list.
        /// </summary>
        public static List<TValue> ToList<TValue>(this IDictionary<string, TValue> dict, string format = "{0}")
		{
			List<TValue> result = new List<TValue>();
			for (int i = 0; i < MAX_DICT_ENTRIES_PARSED; i++)
			{
				string key = string.Format(format, i);
                TValue value;
				if (!dict.TryGetValue(key, out value))
				{
					break;
				}

				result.Add(value);
			}

			return result;
		}
	}
}
