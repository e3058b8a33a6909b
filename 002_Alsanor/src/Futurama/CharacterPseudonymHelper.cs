/*
 * Translates between character ids and alternate names. GetRealName maps a pseudonym back to its
 * real id and passes any other name through unchanged, while GetPseudonum swaps a real id for its
 * pseudonym only in worlds 4 to 6 inclusive.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class CharacterPseudonymHelper
	{
		private static readonly Dictionary<string, string> CHARACTER_NAME_PSEUDONYMS = new Dictionary<string, string>
		{
			{"thrundle", "bender"},
			{"fedgewick", "leela"},
			{"crotchmonitor", "fry"}
		};
		
		public static string GetRealName(string name)
		{
			string realName;
			if (!CHARACTER_NAME_PSEUDONYMS.TryGetValue(name, out realName))
			{
				realName = name;
			}
			return realName;
		}

		public static string GetPseudonum(string realName, int worldIndex)
		{
			string character = realName;

			if (worldIndex >= 4 && worldIndex <= 6)
			{
				foreach (KeyValuePair<string, string> pseudonym in CHARACTER_NAME_PSEUDONYMS)
				{
					if (pseudonym.Value == realName)
					{
						character = pseudonym.Key;
						break;
					}
				}
			}

			return character;
		}
	}
}
