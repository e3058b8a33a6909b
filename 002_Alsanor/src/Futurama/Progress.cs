/*
 * Represents a level position as hard mode, world and local level, and converts it to and from a
 * global level index. That index is hardMode * 1000 plus a 1-based count of levels up to this one,
 * using per-world counts from ProgressHelper. It reads and writes short JSON keys and steps to the
 * next or previous level across world borders. Positions are ordered by hard mode, then world,
 * then level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	using Foundation.Json;

	public class Progress : IComparable, IUpdateable
	{
		public Progress()
		{
		}
		
		/// <summary>
		/// Splits the index into hard mode and remainder, then finds world and local level. For
		/// example, 1009 gives hard mode 1, world 1, level 2. An input of 0 gives world -1 and
		/// level -1, since indexes start at 1.
		/// </summary>
		public Progress(int globalLevelIndex)
		{
			hardMode = Mathf.FloorToInt(globalLevelIndex / HARDMODE_GLOBAL_LEVLE_FACTOR);
			int inHardmodeIndex = globalLevelIndex - (hardMode * HARDMODE_GLOBAL_LEVLE_FACTOR);

			world = CalculateWorldIndex(inHardmodeIndex);
			level = CalculateLocalLevelIndex(inHardmodeIndex);
		}
		
		public Progress(Progress copyFrom)
		{
			hardMode = copyFrom.hardMode;
			world = copyFrom.world;
			level = copyFrom.level;
		}

		public int hardMode { get; set; }

		public int world { get; set; }
		public int level { get; set; }

		/// <summary>
		/// The global level index offset per hard mode.
		/// </summary>
		const int HARDMODE_GLOBAL_LEVLE_FACTOR = 1000;

		const string HARD_MODE_KEY = "hm";
		const string WORLD_KEY = "w";
		const string LEVEL_KEY = "l";

		/// <summary>
		/// Missing keys read as 0.
		/// </summary>
		public void Update(JSONNode data)
		{

			hardMode = data.GetInt(HARD_MODE_KEY, 0);
			world = data.GetInt(WORLD_KEY, 0);
			level = data.GetInt(LEVEL_KEY, 0);
		}

		/// <summary>
		/// A null node copies fallback whole; otherwise each missing key takes that field from
		/// fallback.
		/// </summary>
		public void Update(JSONNode data, Progress fallback)
		{
			if (data != null)
			{
				hardMode = data.GetInt(HARD_MODE_KEY, fallback.hardMode);
				world = data.GetInt(WORLD_KEY, fallback.world);
				level = data.GetInt(LEVEL_KEY, fallback.level);
			}
			else
			{
				hardMode = fallback.hardMode;
				world = fallback.world;
				level = fallback.level;
			}
		}

		/// <summary>
		/// Writes the same hm, w and l keys that Update reads, so the result loads back.
		/// </summary>
		public Dictionary<string, int> Serialize()
		{
			var dict = new Dictionary<string, int>();
			dict[HARD_MODE_KEY] = hardMode;
			dict[WORLD_KEY] = world;
			dict[LEVEL_KEY] = level;
			return dict;
		}

		/// <summary>
		/// Wraps to level 0 of the next world at a world's end: world 0 level 5 becomes world 1
		/// level 0, because world 0 has 6 levels. Hard mode carries over unchanged.
		/// </summary>
		public Progress Next()
		{
			int world = this.world;
			int level = this.level + 1;

			if(level >= ProgressHelper.LevelCountForWorld(this.world))
			{
				level = 0;
				world++;
			}

			var next = new Progress();
			next.world = world;
			next.level = level;
			next.hardMode = hardMode;
			return next;
		}

		/// <summary>
		/// Below level 0 it moves to the last level of the previous world: world 1 level 0 becomes
		/// world 0 level 5. From world 0 level 0 it yields world -1 and level -1, which the assert
		/// reports.
		/// </summary>
		public Progress Previous()
		{
			int world = this.world;
			int level = this.level - 1;
			
			if (level < 0)
			{
				world--;
				level = ProgressHelper.LevelCountForWorld(world) - 1;
			}

			Log.Assert (world >= 0 && level >= 0,
				string.Format ("WORLD OR LEVEL INDEX SHOULD NEVER BE NEGATIVE! world: {0} level: {1}", world, level));
			
			var next = new Progress();
			next.world = world;
			next.level = level;
			next.hardMode = hardMode;
			return next;
		}

		public int ToInt()
		{
			return hardMode * HARDMODE_GLOBAL_LEVLE_FACTOR + ToIntIgnoringHardMode();
		}
		
		/// <summary>
		/// Sums the level counts of earlier worlds and adds level + 1. For example, world 1 level 2
		/// gives 6 + 3 = 9.
		/// </summary>
		public int ToIntIgnoringHardMode()
		{
			int levelIndex = 0;

			for (int i = 0; i < this.world; i++)
			{
				levelIndex += ProgressHelper.LevelCountForWorld(i);
			}

			levelIndex += this.level + 1;
			return levelIndex;
		}

		/// <summary>
		/// Returns only -1, 0 or 1, which the &lt; and &gt; operators rely on. A null argument
		/// throws, and so does a non-Progress one at the cast.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj == null) throw new NullReferenceException();

			int compareResult = 0;
			var p = (Progress)obj;
			if (!ReferenceEquals(p, null))
			{
				if (this.world == p.world && this.level == p.level && this.hardMode == p.hardMode)
				{
					compareResult = 0;
				}
				else if(this.hardMode < p.hardMode || (this.hardMode == p.hardMode && this.world < p.world) || (this.hardMode == p.hardMode && this.world == p.world && this.level < p.level))
				{
					compareResult = -1;
				}
				else
				{
					compareResult = 1;
				}
			}

			return compareResult;
		}

		public override string ToString()
		{
			return string.Format("[Progress: hardMode={0} world={1}, level={2}]", hardMode, world, level);
		}

		/// <summary>
		/// Overriden because we support inequality and equality.
		/// </summary>
		public override int GetHashCode()
		{
			// Packs the fields into one int: hard mode 1, world 2, level 3 gives 1000200003.
			return (hardMode * 1000000000) + (world * 100000) + level;
		}

		/// <summary>
		/// Overriden because we support inequality and equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			// The == and != operators go through CompareTo, not through this method.
			return GetHashCode().Equals(obj.GetHashCode());
		}

		/// <summary>
		/// Calcluates the index of the world the given global level index belongs to.
		/// </summary>
		int CalculateWorldIndex(int globalLevelIndex)
		{
			if (globalLevelIndex < 0)
			{
				return -1;
			}

			int world = 0;

			// Returns the world just before the first one that starts past the input. For 9, world
			// 2 starts at 26, so the result is 1. hardMode stays 0 in the probe, matching the
			// already reduced input. The loop ends because each world adds a positive count.
			while (true)
			{
				var testProgess = new Progress { world = world, level = 0 };
				int firstGlobalLevelIndexInWorld = testProgess.ToInt();
				
				if (globalLevelIndex < firstGlobalLevelIndexInWorld)
				{
					return world -1;
				}

				world++;
			}
		}
		
		/// <summary>
		/// Calcluates the index of the level relative to the world the given global level index belongs to.
		/// </summary>
		int CalculateLocalLevelIndex(int globalLevelIndex)
		{
			if (globalLevelIndex < 0)
			{
				return -1;
			}

			int world = 0;
			
			while (true)
			{
				var testProgess = new Progress { world = world, level = 0 };
				int firstGlobalLevelIndexInWorld = testProgess.ToInt();
				
				if (firstGlobalLevelIndexInWorld > globalLevelIndex)
				{
					// The distance from the found world's first index: 9 - 7 = 2 for world 1.
					int localLevelIndex = globalLevelIndex - new Progress { world = world - 1, level = 0 }.ToInt();
					return localLevelIndex;
				}
				
				world++;
			}
		}

		#region Compare and equality operators base on
		// http://stackoverflow.com/questions/191765/proper-way-to-null-check-in-operator-overload/191861#191861 

		public static bool operator <(Progress a, Progress b)
		{
			// These return false whenever a is null; a null b throws inside CompareTo.
			return !ReferenceEquals(a, null) && a.CompareTo(b) == -1;
		}

		public static bool operator >(Progress a, Progress b)
		{
			return !ReferenceEquals(a, null) && a.CompareTo(b) == 1;
		}

		public static bool operator <=(Progress a, Progress b)
		{
			return !ReferenceEquals(a, null) && a.CompareTo(b) <= 0;
		}

		public static bool operator >=(Progress a, Progress b)
		{
			return !ReferenceEquals(a, null) && a.CompareTo(b) >= 0;
		}

		public static bool operator ==(Progress a, Progress b)
		{
			// Two nulls are equal, and exactly one null is unequal, without calling CompareTo.
			if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
			{
				return true;
			}

			return !ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.CompareTo(b) == 0;
		}

		public static bool operator !=(Progress a, Progress b)
		{
			return !(a == b);
		}

		#endregion
	}

	/// <summary>
	/// Contains the amount of levels per world.
	/// </summary>
	public static class ProgressHelper
	{
		/// <summary>
		/// A world with no entry reuses the nearest lower listed count, so worlds 3 to 12 have 25
		/// levels and world 13 onward has 50.
		/// </summary>
		public static Dictionary<int, int> levelsPerWorld = new Dictionary<int,int>() {{0, 6}, {1, 19}, {2, 25}, {13, 50}};

		public static int LevelCountForWorld(int worldIndex)
		{
			int levelCount = 0;
			int actualLevelCount = 0;
			for (int i = 0; i <= worldIndex; i++)
			{
				// A missing key leaves 0, which the next line treats as keeping the previous
				// count.
				levelsPerWorld.TryGetValue(i, out actualLevelCount);
				levelCount = actualLevelCount <= 0 ? levelCount: actualLevelCount;
			}

			return levelCount;
		}
	}
}
