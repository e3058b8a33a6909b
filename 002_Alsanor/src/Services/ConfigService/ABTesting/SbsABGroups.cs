/*
 * Assigns this user to one group in each A/B test and applies that group's patches to a game
 * config. For each test, the test key and the unique id are hashed with MD5 and reduced modulo the
 * test's divider to a bucket. The first group whose remainder list covers that bucket supplies the
 * group key, which is stored in _abGroups at the test's position; the maps record that position by
 * test name and by key. The changed flag links loading and patching: groups are recomputed only
 * when changed is false or no array exists, patching runs only while changed is true, and patching
 * then clears it. Manual overrides set changed, so the next load keeps the overrides and
 * re-patches with them.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Services.Utilities;

namespace Alsanor.Services.ConfigService.ABTesting
{
	public class SbsABGroups
	{
		/// <summary>
		/// Size of the scratch array used while loading, so every test position must fall in
		/// 0..254.
		/// </summary>
		public const int AB_GROUPS_MAX = 255;
		public const string AB_GROUPS_TEST_GROUPS_KEY = "groups";
		public const string AB_GROUPS_TEST_NAME_KEY = "name";
		public const string AB_GROUPS_TEST_KEY_KEY = "key";
		public const string AB_GROUPS_TEST_POSITION_KEY = "position";
		public const string AB_GROUPS_PATCHES_KEY = "patches";
		public const string AB_GROUPS_KEY_KEY = "key";
		public const string AB_GROUPS_BUCKETS_KEY = "remainders";
		public const string AB_GROUPS_DIVIDER_KEY = "modulo";
		public const string AB_GROUPS_DEFAULT_GROUP = "0";
		public const string AB_GROUPS_EMPTY_GROUP = "-";

		/// <summary>
		/// True after groups are computed or overridden and before the config is patched.
		/// </summary>
		public bool changed;

		protected string[] _abGroups;

		private string _uniqueId;

		protected Dictionary<int, int> _groupKeyToPositionMap = new Dictionary<int, int>();

		protected Dictionary<string, int> _groupNameToPositionMap = new Dictionary<string, int>();

		public string[] abGroups
		{
			get
			{
				return _abGroups;
			}
		}

		public SbsABGroups(string uniqueId)
		{
			this._uniqueId = uniqueId;
		}

		public virtual void loadGroupsAndPatchConfig(JSONArray abConfig, JSONNode gameConfig)
		{
			// A pending override (changed true with an existing array) skips recomputation, so the
			// overridden groups survive and are the ones patched.
			if (!changed || _abGroups == null)
			{
				_abGroups = new string[AB_GROUPS_MAX];
				loadGroupsForABConfig(abConfig);
				changed = true;
			}
			patchGameConfig(abConfig, gameConfig);
		}

		private void loadGroupsForABConfig(JSONArray abConfig)
		{
			int maxPosition = loadGroupsAndGetMaxTestPosition(abConfig);
			// Trims the array to the highest position plus one. With positions 0 and 3, the length
			// is 4 and slots 1 and 2 become "-". An empty abConfig gives length 0.
			resizeAndRefillAbGroups(maxPosition + 1);
		}

		private int loadGroupsAndGetMaxTestPosition(JSONArray abConfig)
		{
			// Starting at -1 makes an empty config produce a zero-length array.
			int result = -1;
			for (int i = 0; i < abConfig.Count; i++)
			{
				int testPosition = loadGroupAndGetTestPosition(abConfig[i].AsDictionary(), i);
				result = getAdjustedMaxPosition(result, testPosition);
			}
			return result;
		}

		private int loadGroupAndGetTestPosition(JSONObject abTest, int defaultPosition)
		{
			JSONArray groups = abTest["groups"].AsCollection();
			string testName = abTest["name"].AsString();
			// An explicit "position" wins; otherwise the test's index in abConfig is used.
			int position = getTestPosition(defaultPosition, abTest);
			setGroupForABTest(abTest, groups, testName, position);
			return position;
		}

		private void setGroupForABTest(JSONObject abTest, JSONArray groups, string testName, int testPosition)
		{
			int testKey = getTestKey(abTest);
			setGroupBucketForABTest(abTest, groups, testKey, testPosition);
			// A later test with the same name or key overwrites the earlier map entry.
			setTestPositionToMaps(testName, testKey, testPosition);
		}

		private void setGroupBucketForABTest(JSONObject abTest, JSONArray groups, int testKey, int testPosition)
		{
			uint groupBucketForABTest = getGroupBucketForABTest(testKey, abTest["modulo"].AsInt());
			_abGroups[testPosition] = getGroupNameForGroupBucket(groups, groupBucketForABTest);
		}

		private static int getTestKey(JSONObject abTest)
		{
			int result;
			// A missing or non-numeric key hashes as 0.
			if (!int.TryParse(abTest["key"].AsString(), out result))
			{
				result = 0;
			}
			return result;
		}

		private static int getTestPosition(int defaultPosition, JSONObject abTest)
		{
			int result;
			if (!int.TryParse(abTest["position"].AsString(), out result))
			{
				result = defaultPosition;
			}
			return result;
		}

		private string getGroupNameForGroupBucket(JSONArray groups, uint groupBucket)
		{
			foreach (JSONNode group in groups)
			{
				string groupName = abGroupNameWhenGroupBucketInside(group.AsDictionary(), groupBucket);
				if (groupName != null)
				{
					return groupName;
				}
			}
			// A bucket covered by no group falls back to the default group.
			return "0";
		}

		private void setTestPositionToMaps(string testName, int testKey, int testPosition)
		{
			_groupNameToPositionMap[testName] = testPosition;
			_groupKeyToPositionMap[testKey] = testPosition;
		}

		private int getAdjustedMaxPosition(int maxPosition, int testPosition)
		{
			if (testPosition > maxPosition)
			{
				return testPosition;
			}
			return maxPosition;
		}

		private void resizeAndRefillAbGroups(int maxLength)
		{
			string[] array = new string[maxLength];
			for (int i = 0; i < maxLength; i++)
			{
				if (_abGroups[i] != null)
				{
					array[i] = _abGroups[i];
				}
				else
				{
					array[i] = "-";
				}
			}
			_abGroups = array;
		}

		private string abGroupNameWhenGroupBucketInside(JSONObject group, uint groupBucket)
		{
			if (group["remainders"] != null)
			{
				// Remainders are comma-separated entries, for example "0-49,60", and each one is
				// parsed by abTestBucketLimits.
				string[] array = group["remainders"].AsString().Split(',');
				if (array != null)
				{
					return abGroupNameForGroupBucket(group, array, groupBucket);
				}
			}
			return null;
		}

		private string abGroupNameForGroupBucket(JSONObject group, string[] buckets, uint groupBucket)
		{
			for (int i = 0; i < buckets.Length; i++)
			{
				if (isGroupBucketInGroupBucketRange(groupBucket, buckets[i]))
				{
					return group["key"].AsString();
				}
			}
			return null;
		}

		private bool isGroupBucketInGroupBucketRange(uint group, string groupBucketRange)
		{
			int bucketStart;
			int bucketEnd;
			abTestBucketLimits(groupBucketRange, out bucketStart, out bucketEnd);
			// Comparing int with uint widens both to long. An unparsed entry (both limits -1)
			// therefore fails group <= -1 and never matches.
			if (bucketStart <= group && group <= bucketEnd)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// An entry longer than two characters with exactly one dash is an inclusive range, "10-19"
		/// gives 10..19. A non-empty entry without a dash is a single value. Otherwise both limits stay -1.
		/// int.Parse throws on non-numeric parts.
		/// </summary>
		private void abTestBucketLimits(string bucketString, out int bucketStart, out int bucketEnd)
		{
			bucketStart = -1;
			bucketEnd = -1;
			if (bucketString.Length > 2)
			{
				string[] array = bucketString.Split('-');
				if (array.Length == 2)
				{
					bucketStart = int.Parse(array[0]);
					bucketEnd = int.Parse(array[1]);
				}
				else if (array.Length == 1)
				{
					bucketStart = bucketEnd = int.Parse(bucketString);
				}
			}
			else if (bucketString.Length > 0 && bucketString.IndexOf('-') < 0)
			{
				bucketStart = bucketEnd = int.Parse(bucketString);
			}
		}

		private void patchGameConfig(JSONArray abConfig, JSONNode gameConfig)
		{
			if (changed && _abGroups.Length > 0)
			{
				for (int i = 0; i < abConfig.Count; i++)
				{
					JSONObject abTest = abConfig[i].AsDictionary();
					JSONArray groups = abTest["groups"].AsCollection();
					// Uses the same position as loading, falling back to the test's index in
					// abConfig.
					string groupName = _abGroups[getTestPosition(i, abTest)];
					patchGameConfigForGroupName(gameConfig, groups, groupName);
				}
			}
			// Cleared even when nothing was patched, so the next load recomputes groups.
			changed = false;
		}

		private static void patchGameConfigForGroupName(JSONNode gameConfig, JSONArray groups, string groupName)
		{
			foreach (JSONNode group in groups)
			{
				if (shouldPatchGroup(group.AsDictionary(), groupName))
				{
					SbsABConfigPatcher.RewriteConfig(gameConfig, group.AsDictionary()["patches"]);
					// Only the first group with a matching key and patches is applied.
					break;
				}
			}
		}

		private static bool shouldPatchGroup(JSONObject group, string groupName)
		{
			// A "-" placeholder matches only a group whose key is literally "-".
			if (groupName.Equals(group["key"].AsString()) && group["patches"] != null)
			{
				return true;
			}
			return false;
		}

		public void changeGroupForABTest(string abTestName, string group)
		{
			changeGroupForABTestAtPosition(groupPositionFromName(abTestName), group);
		}

		public void changeGroupForABTestAtPosition(int position, string group)
		{
			// Only single-character groups are accepted. The position must exist in the current
			// array, and a "-" slot counts. An unknown test name gives -1 and is ignored.
			if (group.Length == 1 && groupForABTestAtPosition(position) != null)
			{
				_abGroups[position] = group;
				changed = true;
			}
		}

		public int groupPositionFromName(string abTestName)
		{
			if (_groupNameToPositionMap.ContainsKey(abTestName))
			{
				return _groupNameToPositionMap[abTestName];
			}
			return -1;
		}

		public string groupForABTestAtPosition(int position)
		{
			if (position >= 0 && position < _abGroups.Length)
			{
				return _abGroups[position];
			}
			return null;
		}

		public string groupForABTest(string abTestName)
		{
			return groupForABTestAtPosition(groupPositionFromName(abTestName));
		}

		protected virtual uint getGroupBucketForABTest(int testKey, int divider)
		{
			// The key and id are concatenated as text: key 7 with id "abc" hashes "7abc".
			char[] digest = CryptoUtils.GetMD5Chars(testKey + _uniqueId);
			return bucketForDigest(digest, divider);
		}

		protected virtual uint bucketForDigest(char[] digest, int divider)
		{
			uint bucket = 0u;
			for (int i = 0; i < 32; i++)
			{
				// Reads the 32 hex digits as one large number and reduces it modulo the divider at
				// each step, so bucket stays below the divider and never overflows for small
				// dividers. Example with divider 10 and digits "1f…": after '1' the bucket is 1,
				// then (1*16+15)%10 gives 1. A divider of 0 throws DivideByZeroException.
				bucket = (uint)((int)(bucket * 16) + CryptoUtils.HexCharToHexInt(digest[i])) % (uint)divider;
			}
			return bucket;
		}
	}
}
