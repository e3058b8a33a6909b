/*
 * Holds the fixed tables that drive the simulated friends. These are the seeds and skip counts for
 * two deterministic random streams, the step and starting-position choices, per-friend minimum
 * levels, and parallel arrays of friend ids and localization keys. GetCharacterNameLocalizationKey
 * maps an id to its key by position in those arrays.
 */
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class FakeFriendsConstant
    {
        public const int RANDOM_SEED_META_MAP = 437179443;
        /// <summary>
        /// Each simulated step of the progress stream is padded to this many draws, so changing it
        /// shifts every later draw and every fake friend's position.
        /// </summary>
        public const int RANDOM_SKIP_META_MAP = 100; // Must not change

        public const int RANDOM_SEED_SCORES = 437163494;
        /// <summary>
        /// Scores jump ahead by this many draws per level index, so each level reads its own
        /// stretch of the stream.
        /// </summary>
        public const int RANDOM_SKIP_SCORES = 100; // Must not change

        public const int AMOUNT_FAKE_FRIENDS = 15;
        public const int MIN_DISTANCE_TO_END_OF_CONTENT = 25;

        /// <summary>
        /// Two draws from this table are summed per step, so a friend advances 0, 1 or 2 levels
        /// each step.
        /// </summary>
        public static int[] RANDOM_STEPS = new int[] { 0, 1 };

        public static int[] STARTING_POSITIONS = new int[] { -2, -1, 0, 1, 2, 3, 4, 5 };

        /// <summary>
        /// This array is indexed by friend position, so its length must cover AMOUNT_FAKE_FRIENDS:
        /// 15 entries for 15 friends.
        /// </summary>
        public static int[] MIN_LEVEL = new int[] { 2, 3, 4, 6, 9, 11, 14, 19, 20, 25, 27, 31, 40, 46, 49 };

        public static Progress startDynamicProgression = new Progress()
        {
            world = 0,
            level = 0
        };

        public static string NUMBER_NINE_MAN_ID = "number-nine-man";

        /// <summary>
        /// Only the first AMOUNT_FAKE_FRIENDS ids are used for progress. Index i here matches index
        /// i in FAKE_FRIEND_LOCALIZATION_KEYS.
        /// </summary>
        public static string[] FAKE_FRIEND_IDS = new string[] {
            "hedoism-bot",
            "hyper-chicken",
            "hypnotoad",
            "scruffy",
            "wernstrom",
            "countess",
            "elzar",
            "fanny",
            "harold",
            "matt",
            NUMBER_NINE_MAN_ID,
            "miss-universe",
            "mordo",
            "pazuzu",
            "petunisa",
            "sal",
            "seymour",
            "tinny-tim"
        };

        public static string[] FAKE_FRIEND_LOCALIZATION_KEYS = new string[] {
            "fake_friend_hedoism_bot",
            "fake_friend_hyper_chicken",
            "fake_friend_hypnotoad",
            "fake_friend_scruffy",
            "fake_friend_wernstrom",
            "fake_friend_countess",
            "fake_friend_elzar",
            "fake_friend_fanny",
            "fake_friend_harold",
            "fake_friend_matt",
            "fake_friend_number_nine_man",
            "fake_friend_miss_universe",
            "fake_friend_mordo",
            "fake_friend_pazuzu",
            "fake_friend_petunisa",
            "fake_friend_sal",
            "fake_friend_seymour",
            "fake_friend_tinny_tim"
        };

        public static string GetCharacterNameLocalizationKey(string id)
        {
            // Returns string.Empty when the id is not in FAKE_FRIEND_IDS or has no key at the same
            // index.
            var name = string.Empty;

            for (int i = 0, NO = FAKE_FRIEND_IDS.Length; i < NO; i++)
            {
                var friendId = FAKE_FRIEND_IDS[i];
                if (friendId == id && i < FAKE_FRIEND_LOCALIZATION_KEYS.Length)
                {
                    name = FAKE_FRIEND_LOCALIZATION_KEYS[i];
                    break;
                }
            }

            return name;
        }
    }
}
