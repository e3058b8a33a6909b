/*
 * Holds twitch definitions read from JSON config. TwitcherConfig.Update clears the id lookup and
 * then builds the progress twitches and the daily twitches, each parsed by its own TwitchBase
 * subclass and stored both in its ordered list and in the shared id dictionary. The lookup methods
 * walk the daily list in order: they find the user's last received daily twitch by id and offer
 * the next ones whose unlock level the user's highest progress has reached.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Solvovio
{
	public class DailyTwitch : TwitchBase
	{
		public bool reply;
		private const string REPLAY_KEY = "reply";
		public Progress unlockLevel;
		private const string UNLOCK_LEVEL_KEY = "unlockLevel";

		public override void Update(JSONNode data)
		{
			base.Update(data);

			reply = data.GetBoolean(REPLAY_KEY, false);

			// A missing key yields 0, which is passed to Progress unchanged.
			var unlockLevelInt = data.GetInt(UNLOCK_LEVEL_KEY, 0);
			unlockLevel = new Progress(unlockLevelInt);
		}
	}
	
	public class ProgressTwitch : TwitchBase
	{
		public Progress unlockLevel;
		private const string UNLOCK_LEVEL_KEY = "unlockLevel";

		public override bool isInitial
		{
			get
			{
				return unlockLevel.world == -1;
			}
		}

		public override void Update(JSONNode data)
		{
			base.Update(data);
			var unlockLevelInt = data.GetInt(UNLOCK_LEVEL_KEY, 0);
			unlockLevel = new Progress(unlockLevelInt);
		}
	}

	public abstract class TwitchBase
	{
		public const string SYSTEM_AUTHOR = "twitcher";
		public int id;
		private const string ID_KEY = "id";
		public string author;
		private const string AUTHOR_KEY = "author";
		public string[] characterLikes;
		private const string CHARACTER_LIKES_KEY = "likes";
		public int anonymousLikeCount;
		private const string ANONYMOUS_LIKE_COUNT_KEY = "likeCount";

		public virtual bool isInitial
		{
			get
			{
				return false;
			}
		}

		public virtual void Update(JSONNode data)
		{
			id = data.GetInt(ID_KEY, 0);
			author = data.GetString(AUTHOR_KEY);
			var characterLikesJSON = data.GetCollection(CHARACTER_LIKES_KEY);
			// The array is sized from the collection count and filled in JSON order.
			characterLikes = new string[characterLikesJSON.Count];
			var i = 0;
			foreach (JSONNode item in characterLikesJSON)
			{
				characterLikes[i++] = item.AsString();
			}
			anonymousLikeCount = data.GetInt(ANONYMOUS_LIKE_COUNT_KEY, 0);
		}
	}

	public class TwitcherConfig : IUpdateable, ITwitcherConfig
	{
		public const string PROGRESS_TWITCHES_KEY = "progressTwitches";
		public const string DAILY_TWITCHES_KEY = "dailyTwitches";

		public Dictionary<int, TwitchBase> twitches {
			get;
			private set;
		}

		public List<ProgressTwitch> progressTwitches {
			get;
			private set;
		}

		public List<DailyTwitch> dailyTwitches {
			get;
			private set;
		}

		public TwitcherConfig()
		{
			twitches = new Dictionary<int, TwitchBase>();
			progressTwitches = new List<ProgressTwitch>();
			dailyTwitches = new List<DailyTwitch>();
		}

		public void Update(JSONNode data)
		{
			// Progress twitches are parsed before daily ones, so a daily twitch that shares an id
			// with a progress twitch replaces it in the dictionary; the two lists keep every
			// entry, including duplicates.
			twitches.Clear();
			ParseProgressTwitches(data.GetCollection(PROGRESS_TWITCHES_KEY));
			ParseDailyTwitches(data.GetCollection(DAILY_TWITCHES_KEY));
		}

		private void ParseProgressTwitches(JSONArray jsonArray)
		{
			progressTwitches.Clear();

			foreach (JSONNode item in jsonArray)
			{
				var twitch = new ProgressTwitch();
				twitch.Update(item);
				twitches[twitch.id] = twitch;
				progressTwitches.Add(twitch);
			}
		}

		private void ParseDailyTwitches(JSONArray jsonArray)
		{
			dailyTwitches.Clear();

			foreach (JSONNode item in jsonArray)
			{
				var twitch = new DailyTwitch();
				twitch.Update(item);
				twitches[twitch.id] = twitch;
				dailyTwitches.Add(twitch);
			}
		}

		public DailyTwitch GetNextDailyTwitchIfAvailable(int lastDailyTwitchId, Progress userHighestWorldLevel)
		{
			DailyTwitch result = null;

			// If lastDailyTwitchId is not in the list, the index stays -1 and the first daily
			// twitch is the candidate. Example: with ids [10, 11, 12] and last id 11, the index is
			// 1, so id 12 is returned if its unlock level is at or below userHighestWorldLevel;
			// with last id 12 the next index equals Count and null is returned.
			var lastReceivedIndex = -1;
			// find last received twitch index
			for (var i = 0; i < dailyTwitches.Count; i++)
			{
				var tw = dailyTwitches[i];
				if (tw.id == lastDailyTwitchId)
				{
					lastReceivedIndex = i;
					break;
				}
			}

			var nextTwitchIndex = lastReceivedIndex + 1;
			if (nextTwitchIndex < dailyTwitches.Count && dailyTwitches[nextTwitchIndex].unlockLevel <= userHighestWorldLevel)
			{
				result = dailyTwitches[nextTwitchIndex];
			}

			return result;
		}

		public List<DailyTwitch> GetNextDailyTwitchChainIfAvailable(int lastDailyTwitchId, Progress userHighestWorldLevel)
		{
			var chain = new List<DailyTwitch>();
			var lastReceivedIndex = -1;
			// find last received twitch index
			for (var i = 0; i < dailyTwitches.Count; i++)
			{
				var tw = dailyTwitches[i];
				if (tw.id == lastDailyTwitchId)
				{
					lastReceivedIndex = i;
					break;
				}
			}

			var nextTwitchIndex = lastReceivedIndex + 1;
			if (nextTwitchIndex < dailyTwitches.Count && dailyTwitches[nextTwitchIndex].unlockLevel <= userHighestWorldLevel)
			{
				// The first next twitch is taken without checking its reply flag, and later ones
				// join only while each is unlocked and has reply set. Example: ids [10, 11, 12,
				// 13] with reply false, true, false, true and a last id that is not found give a
				// chain that starts at 10, adds 11 and stops at 12.
				do
				{
					chain.Add(dailyTwitches[nextTwitchIndex]);
					nextTwitchIndex++;
				}
				while (nextTwitchIndex < dailyTwitches.Count &&
					   dailyTwitches[nextTwitchIndex].unlockLevel <= userHighestWorldLevel &&
					   dailyTwitches[nextTwitchIndex].reply);
			}
			return chain;
		}
	}
}
