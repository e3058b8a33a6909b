/*
 * List helpers for random picks and shuffles driven by SeededRandom, plus in-place reverse, pop
 * from the front, add-if-absent, joining to a string and substring search.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Alsanor.Pandora;

namespace Alsanor.Utils
{
	public static class ListExtensions
	{
		//returns reference to itself
		public static IList<T> Shuffle<T>(this IList<T> list)
		{
			// Each step swaps the last unshuffled slot with an index drawn by NextInt(i), then
			// shrinks the unshuffled range by one.
			int i = list.Count;
			while (i > 1)
			{
				int r = SeededRandom.NextInt(i);
				i--;
				T x = list[r];
				list[r] = list[i];
				list[i] = x;
			}

			return list;
		}

		public static T Random<T>(this IList<T> list)
		{
			int r = SeededRandom.NextInt(list.Count);
			return list[r]; 
		}

		public static T Random<T>(this IList<T> list, int max)
		{
			if (max > list.Count)
			{
				throw new IndexOutOfRangeException();
			}
			int r = SeededRandom.NextInt(max);
			return list[r];
		}

		/// <summary>
		/// Example: weights [1, 3] give a total of 4; a draw of 0 picks the first item and 1 to 3
		/// the second, because an item wins once the running sum exceeds the draw.
		/// </summary>
		public static T WeightedRandom<T>(this IList<T> list, List<int> weights)
		{
			if (weights.Count != list.Count)
			{
				throw new ArgumentException("Invalid count of weights! Weights list and item list has to have equal length!");
			}

			int totalWeights = 0;
			foreach (int i in weights)
			{
				totalWeights += i;
			}
			int random = SeededRandom.NextInt(totalWeights);
			int valueRange = 0;

			for (int i = 0; i < list.Count; i++)
			{
				T element = list[i];
				valueRange += weights[i];
				if (valueRange > random)
				{
					return element;
				}
			}

			return list[0];
		}
		
		/// <summary>
		/// Tags each element with a random key, sorts by key and refills the list; List.Sort is
		/// unstable, so equal keys come out in no set order.
		/// </summary>
		public static void ShuffleUnbiased<T>(this IList<T> list)
		{
			List<KeyValuePair<int,T>> sortList = new List<KeyValuePair<int, T>>();
			foreach (T element in list)
			{
				sortList.Add(new KeyValuePair<int, T>(SeededRandom.NextInt(list.Count),element));
			}

			sortList.Sort((a, b) => a.Key.CompareTo(b.Key));
			list.Clear();
			sortList.ForEach(o => list.Add(o.Value));
		}

		/// <summary>
		/// Removes from index 0, which shifts every remaining element.
		/// </summary>
		public static T Pop<T>(this IList<T> list)
		{
			T element = list[0];
			list.RemoveAt(0);
			return element;
		}

		public static void Ensure<T>(this IList<T> list, T value)
		{
			if (!list.Contains(value))
			{
				list.Add(value);
			}
		}

		public static void Reverse<T>(this IList<T> list)
		{
			for (int i = 0, j = list.Count - 1; i < j; i++, j--)
			{
				T tmp = list[i];
				list[i] = list[j];
				list[j] = tmp;
			}
		}

		public static string ToStringList<T>(this IList<T> list, string seperator = ", ")
		{
			string result = string.Empty;
			foreach (T element in list)
			{
				if (result.Length > 0)
				{
					result += seperator;
				}
				result += element.ToString();
			}
			return result;
		}

		/// <summary>
		/// True when any entry is a substring of id, not only when equal; ["shop"] matches
		/// "shop_main".
		/// </summary>
		public static bool EntryIsContainedIn(this List<string> list, string id)
		{
			bool found = false;

			for(int i=0, count=list.Count; i < count; i++)
			{
				string entry = list[i];
				if(id.Contains(entry))
				{
					found = true;
					break;
				}
			}

			return found;
		}
	}
}
