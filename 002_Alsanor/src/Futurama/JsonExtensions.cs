/*
 * Reads the array under a key as ints, returning an empty list when GetCollection returns null.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public static class JsonExtensions
	{
		public static List<int> GetIntList(this JSONNode node, string key)
		{
			List<int> l = new List<int>();
			JSONArray array = node.GetCollection(key);
			if (array != null)
			{
				foreach (var n in array)
				{
					l.Add(n.AsInt());
				}
			}

			return l;
		}
	}
}
