/*
 * Picks a character line ("bark") for a level's win, loss or cancel from localization keys. Each
 * kind walks a chain of key patterns, from most specific (world and level) through the world part
 * and the whole world to a last fallback. It collects every consecutively numbered key of the
 * first pattern that exists. GetRandomBark then draws one while avoiding the key drawn last time
 * for that kind, and LocaTextToBark splits an optional leading <name> tag off the text to set the
 * speaking character.
 */
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class Barks : IBarks
	{
		private const string DEFAULT_CHARACTER = "default";

		/// <summary>
		/// Holds the last key returned for each kind, so two barks of the same kind in a row differ
		/// when a pool has more than one entry. The empty starting value matches no key.
		/// </summary>
		private string _lastWinBark = string.Empty;
		private string _lastLoseBark = string.Empty;
		private string _lastCancelBark = string.Empty;

		[Inject] 
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public IWorldConfig worldConfig { get; set; }

		[Inject]
		public ILevelDataProvider leveDataProvider { get; set; }

		/// <summary>
		/// Returns 2 once level reaches the world's startOfSecondPart, else 1. A world index past
		/// the configured list uses int.MaxValue, so it always counts as part 1. Example: with
		/// startOfSecondPart 10, level 10 gives 2 and level 9 gives 1.
		/// </summary>
		private int GetWorldPartIndex(int world, int level)
		{
			int startPart2 = world >= worldConfig.worlds.Count ? int.MaxValue : worldConfig.worlds[world].startOfSecondPart;
			return level >= startPart2 ? 2 : 1;
		}
		
		public Bark GetWinBark(int world, int level, int starCount)
		{
			var possibleBarkKeys = GetPossibleWinBarkKeys(world, level, starCount);
			var possibleBark = GetRandomBark(possibleBarkKeys, world, _lastWinBark);
			_lastWinBark = possibleBark.key;
			return possibleBark;
		}

		private List<string> GetPossibleWinBarkKeys(int world, int level, int starCount)
		{
			var keys = localizationService.map;
			var possibleBarkKeys = new List<string>();
			int part = GetWorldPartIndex(world, level);
			// Star counts below 1 are raised to 1, so 0 stars looks up the 1star pattern.
			starCount = System.Math.Max(1, starCount);

			// Each pattern is probed through its key ending in 1, and d2 pads to two digits, so
			// world 3 level 7 gives bark_world03_level07_win_1. Only the first pattern found
			// contributes keys.
			string key = string.Format("bark_world{0:d2}_level{1:d2}_win_", world, level);
			if (keys.ContainsKey(key + 1))
			{
				GetPossibleBarkKeys(possibleBarkKeys, key);
			}
			else
			{
				key = string.Format("bark_world{0:d2}_part{1}_win_", world, part);
				if (keys.ContainsKey(key + 1))
				{
					GetPossibleBarkKeys(possibleBarkKeys, key);
				}
				else
				{
					key = string.Format("bark_world{0:d2}_win_", world);
					if (keys.ContainsKey(key + 1))
					{
						GetPossibleBarkKeys(possibleBarkKeys, key);
					}
					else
					{
						key = string.Format("bark_world{0:d2}_{1}star_", world, starCount);
						if (keys.ContainsKey(key + 1))
						{
							GetPossibleBarkKeys(possibleBarkKeys, key);
						}
					}
				}
			}
			return possibleBarkKeys;
		}
		
		public Bark GetLoseBark(int world, int level, bool isClose)
		{
			var possibleBarkKeys = GetPossibleLoseBarkKeys(world, level, isClose);
			var possibleBark = GetRandomBark(possibleBarkKeys, world, _lastLoseBark);
			_lastLoseBark = possibleBark.key;
			return possibleBark;
		}

		private List<string> GetPossibleLoseBarkKeys(int world, int level, bool isClose)
		{
			var keys = localizationService.map;
			var possibleBarkKeys = new List<string>();
			int part = GetWorldPartIndex(world, level);
			string key;
			// For a near miss the close pool is gathered first, and the lose pool below is then
			// appended as well, so lines of both kinds can be drawn.
			if(isClose)
			{
				key = string.Format("bark_world{0:d2}_level{1:d2}_close_", world, level);
				if (keys.ContainsKey(key + 1))
				{
					GetPossibleBarkKeys(possibleBarkKeys, key);
				}
				else
				{
					key = string.Format("bark_world{0:d2}_part{1}_close_", world, part);
					if (keys.ContainsKey(key + 1))
					{
						GetPossibleBarkKeys(possibleBarkKeys, key);
					}
					else
					{
						key = string.Format("bark_world{0:d2}_close_", world);
						if (keys.ContainsKey(key + 1))
						{
							GetPossibleBarkKeys(possibleBarkKeys, key);
						}
					}
				}
			}
			key = string.Format("bark_world{0:d2}_level{1:d2}_lose_", world, level);
			if (keys.ContainsKey(key + 1))
			{
				GetPossibleBarkKeys(possibleBarkKeys, key);
			}
			else
			{
				key = string.Format("bark_world{0:d2}_part{1}_lose_", world, part);
				if (keys.ContainsKey(key + 1))
				{
					GetPossibleBarkKeys(possibleBarkKeys, key);
				}
				else
				{
					key = string.Format("bark_world{0:d2}_lose_", world);
					if (keys.ContainsKey(key + 1))
					{
						GetPossibleBarkKeys(possibleBarkKeys, key);
					}
					else
					{
						// The last resort adds the generic pools of this world and of every lower
						// one. World 2 adds the world02, world01 and world00 generic keys, and any
						// of these pools may be empty.
						string baseKey = !isClose ? "lose" : "close";
						for (int w = world; w >= 0; w--)
						{
							key = string.Format("bark_world{0:d2}_generic_{1}_", w, baseKey);
							GetPossibleBarkKeys(possibleBarkKeys, key);
						}
					}
				}

			}

			return possibleBarkKeys;
		}

		public Bark GetCancelBark(int world, int level)
		{
			var possibleBarkKeys = GetPossibleCancelBarkKeys(world, level);
			var possibleBark = GetRandomBark(possibleBarkKeys, world, _lastCancelBark);
			_lastCancelBark = possibleBark.key;
			return possibleBark;
		}

		private List<string> GetPossibleCancelBarkKeys(int world, int level)
		{
			var keys = localizationService.map;
			var possibleBarkKeys = new List<string>();
			int part = GetWorldPartIndex(world, level);
			
			string key = string.Format("bark_world{0:d2}_level{1:d2}_cancel_", world, level);
			if (keys.ContainsKey(key + 1))
			{
				GetPossibleBarkKeys(possibleBarkKeys, key);
			}
			else
			{
				key = string.Format("bark_world{0:d2}_part{1}_cancel_", world, part);
				if (keys.ContainsKey(key + 1))
				{
					GetPossibleBarkKeys(possibleBarkKeys, key);
				}
				else
				{
					key = string.Format("bark_world{0:d2}_cancel_", world);
					if (keys.ContainsKey(key + 1))
					{
						GetPossibleBarkKeys(possibleBarkKeys, key);
					}
					else
					{
						for (int w = world; w >= 0; w--)
						{
							key = string.Format("bark_world{0:d2}_generic_cancel_", w);
							GetPossibleBarkKeys(possibleBarkKeys, key);
						}
					}
				}
			}
			return possibleBarkKeys;
		}

		/// <summary>
		/// Appends baseKey1, baseKey2 and so on, stopping at the first number with no entry. With
		/// _1, _2 and _4 present, only _1 and _2 are added.
		/// </summary>
		private void GetPossibleBarkKeys(List<string> possibleBarkKeys, string baseKey)
		{
			var keys = localizationService.map;
			for (int i = 1; keys.ContainsKey(baseKey + i); i++)
			{
				possibleBarkKeys.Add(baseKey + i);
			}
		}

        private Bark GetRandomBark(List<string> possibleBarkKeys, int worldIndex, string lastBark)
		{
			// With no candidates, this returns the fixed fallback character with the bark_default
			// text and no key, so the caller's last-key field becomes null.
			if (possibleBarkKeys.Count == 0)
			{
				return new Bark
				{
					characterId = "farnsworth",
					text = localizationService.GetText("bark_default")
				};
			}
			// Drops the previous key only when another candidate remains. Pool [a1, a2] after a1
			// always draws a2, while a single-key pool may repeat.
			if (possibleBarkKeys.Contains(lastBark) && possibleBarkKeys.Count > 1)
			{
				possibleBarkKeys.Remove(lastBark);
			}
			string randomKey = possibleBarkKeys.Random();
			return LocaTextToBark(worldIndex, randomKey);
		}

		private Bark LocaTextToBark(int worldIndex, string key)
        {
            string text = localizationService.GetText(key);

            string character = DEFAULT_CHARACTER;

            // A text such as "<Name> Hello" becomes character name and text Hello. Without a
            // leading tag, the character stays default and the whole trimmed text is used.
            // originalText keeps the untrimmed localization text.
            string cleanText = text.Trim();
            int endOfCharacterIndex = cleanText.IndexOf(">");
            if (cleanText.StartsWith("<") && endOfCharacterIndex > -1)
            {
                character = cleanText.Substring(1, endOfCharacterIndex-1).Trim().ToLower();
                cleanText = cleanText.Substring(endOfCharacterIndex+1).Trim();
            }
			// In worlds 4 to 6 this swaps the character for its pseudonym.
			character = CharacterPseudonymHelper.GetPseudonum(character, worldIndex);

            return new Bark
            {
                characterId = character,
                text = cleanText,
                originalText = text,
				key = key,
            };
        }
	}
}
