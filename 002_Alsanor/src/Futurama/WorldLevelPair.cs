/*
 * Holds a world index and a level index as one progress position, read from JSON data and written
 * back under the keys "w" and "l". Next and Previous step through levels using ProgressHelper's
 * per-world level count and roll over into the adjacent world. Ordering compares world first, then
 * level, and all comparison operators go through CompareTo.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class WorldLevelPair : IComparable, IUpdateable
	{
		/// <summary>
		/// Update and Serialize share these keys, so Update can read back what Serialize writes.
		/// </summary>
		const string WORLD_KEY = "w";
		const string LEVEL_KEY = "l";
			
		public WorldLevelPair()
		{
		}		
		public int world { get; set; }
		public int level { get; set; }
		public void Update (JSONNode data)
		{
			this.world = data.GetInt(WORLD_KEY, 0);
			this.level = data.GetInt(LEVEL_KEY, 0);
		}
		
		/// <summary>
		/// A key missing from data takes the fallback's value, and null data copies the fallback
		/// entirely; fallback must be non-null because both branches read it.
		/// </summary>
		public void Update (JSONNode data, WorldLevelPair fallback)
		{
			if (!object.ReferenceEquals(data, null))
			{
				this.world = data.GetInt(WORLD_KEY, fallback.world);
				this.level = data.GetInt(LEVEL_KEY, fallback.level);
			}
			else
			{
				this.world = fallback.world;
				this.level = fallback.level;
			}
		}
			
		public Dictionary<string, int> Serialize ()
		{
			Dictionary<string, int> dict = new Dictionary<string, int>();
			dict[WORLD_KEY] = this.world;
			dict[LEVEL_KEY] = this.level;
			return dict;
		}
			
		/// <summary>
		/// If world 1 has 10 levels, level 9 steps to world 2 level 0; a new pair is returned and
		/// this one is unchanged.
		/// </summary>
		public WorldLevelPair Next () 
		{
			int w = this.world;
			int l = this.level + 1;
			if (l >= ProgressHelper.LevelCountForWorld(this.world)) 
			{
				l = 0;
				w++;									
			}
			return new WorldLevelPair() {world = w, level = l};
		}
			
		public WorldLevelPair Previous () 
		{
			int w = this.world;
			int l = this.level - 1;
			if (l < 0) 
			{
				// World 2 level 0 steps back to the last level of world 1; from world 0 level 0
				// the world becomes -1 and the assert below reports it.
				w--;
				l = ProgressHelper.LevelCountForWorld(w) - 1;
			}
				
			Log.Assert(w >= 0 && l >= 0, string.Format("WORLD OR LEVEL INDEX SHOULD NEVER BE NEGATIVE! world: {0} level: {1}", w, l), string.Empty);
			return new WorldLevelPair() {world = w, level = l};
		}
			
		public int CompareTo (object obj)
		{
			int result = 0;
			
			// An argument of another type makes the cast throw; a null argument leaves result at
			// 0.
			var pair = (WorldLevelPair)obj; 
			if (!object.ReferenceEquals(pair, null))
			{
				if (this.world == pair.world && this.level == pair.level)
				{
					result = 0;//'is equal to'
				}
				else if ( (this.world < pair.world) || (this.world == pair.world && this.level < pair.level) )
				{
					result = -1;//'is less than'
				}
				else
					result = 1;//'is more than'
			}
				
			return result;
		}
		
		public override string ToString ()
		{
			return string.Format ("[WorldLevelPair: world={0}, level={1}]", world, level);
		}
			
		public override int GetHashCode ()
		{
			// World 2 level 5 gives 200005; Equals compares these codes, not the fields.
			return this.world * 100000 + this.level;
		}
			
		public override bool Equals (object obj)
		{
			return !object.ReferenceEquals(obj, null) && this.GetHashCode().Equals(obj.GetHashCode());
		}
			
		public static bool operator < (WorldLevelPair a, WorldLevelPair b)
		{
			// A null left operand makes this and the other ordering operators false.
			return !object.ReferenceEquals(a, null) && a.CompareTo(b) == -1;
		}
			
		public static bool operator > (WorldLevelPair a, WorldLevelPair b)
		{
			return !object.ReferenceEquals(a, null) && a.CompareTo(b) == 1;
		}
			
		public static bool operator <= (WorldLevelPair a, WorldLevelPair b)
		{
			return !object.ReferenceEquals(a, null) && a.CompareTo(b) != 1;
		}
			
		public static bool operator >= (WorldLevelPair a, WorldLevelPair b)
		{
			return !object.ReferenceEquals(a, null) && a.CompareTo(b) != -1;
		}
			
		public static bool operator == (WorldLevelPair a, WorldLevelPair b)
		{
			return (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null)) || (!object.ReferenceEquals(a, null) && !object.ReferenceEquals(b, null) && a.CompareTo(b) == 0);
		}
			
		public static bool operator != (WorldLevelPair a, WorldLevelPair b)
		{
			return !(a == b);
		}
	}
}
