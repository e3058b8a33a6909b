/*
 * Holds one tutorial step's settings, loaded from a JSON node by Update, plus two board lookups
 * that read the step's row strings. Update overwrites each field, using a default for any absent
 * key. The exceptions are boostEnabled and repeatEndless, which keep their current values when
 * their keys are absent. GetItemType reads a fixed cell from the types rows. GetRefillColor walks
 * the refill rows bottom-up for each column, using a private per-column counter that Reset clears
 * to restart the sequence.
 */
namespace Alsanor.Futurama
{
    using System;
    using System.Collections.Generic;
    using Alsanor.Foundation.Json;
    using Alsanor.Utils;
    using Alsanor.Utils.Math;

    public class TutorialStep : IUpdateable
    {
        public enum Speaker
        {
            Companion,
            Instructor,
            Boss,
            BossBattleCompanion,
            Boost1,
            Boost2,
            Boost3,
            FirstSessionInstructor,
            BossBattleInstructor
        }

        private const string SHOW_ARROW = "showArrow";

        private const string COMPANION_CHARGE = "companionCharge";

        private const string COMPANION_POSITION = "companionPosition";

        private const string TRACK_ID = "trackId";

        private const string TRACK_NAME = "trackName";

        private const string SPEAKER = "speaker";

        private const string SHOW_HINTS = "showHints";

        private const string HINT_DELAY = "hintDelay";

        private const string INITIAL_HINT_DELAY = "initialHintDelay";

        private const string EXECUTE_MOVE = "executeMove";

        private const string TEXT = "text";

        private const string SECONDARY_TEXT = "secondaryText";

        private const string TOUCH_TO_CONTINUE = "touchToContinue";

        private const string TYPES = "types";

        private const string REFILL = "refill";

        private const string HELPING_HAND = "helpingHand";

        private const string COMPANION_SWAP_COLOR = "companionSwapColor";

        private const string FREE_BOOST = "freeBoost";

        private const string BOOST_ENABLED = "boostsEnabled";

        private const string REPEAT_ENDLESS = "repeatEndless";

        private const string DELIVERY_SPAWN_POS = "deliverySpawnPos";

        private const string END_ON_CONDITION_KEY = "endOnCondition";

        private const string SPEAKER_DEFAULT_VALUE = "companion";

        /// <summary>
        /// Per-column count of refill codes already handed out by GetRefillColor. The index is the
        /// column, and the list grows on demand.
        /// </summary>
        private IList<int> _refillCounter = new List<int>();

        /// <summary>
        /// The three Speaker values treated as instructors, so a check needs only one Contains
        /// call.
        /// </summary>
        public static readonly List<Speaker> instructorSpeakers = new List<Speaker>()
        {
            Speaker.Instructor, Speaker.FirstSessionInstructor, Speaker.BossBattleInstructor
        };

        public string textKey { get; set; }

        public string secondaryTextKey { get; set; }

        /// <summary>
        /// Rows of single-character item codes, indexed first by row y, then by character position
        /// x.
        /// </summary>
        public IList<JSONNode> types { private get; set; }

        /// <summary>
        /// Rows of refill codes, one character per column, read from the last row upward; "-" means
        /// no colour.
        /// </summary>
        public IList<JSONNode> refillColors { private get; set; }

        public bool touchToContinue { get; private set; }

        public bool showArrow { get; private set; }

        public float companionCharge { get; private set; }

        public IList<Vector2<int>> helpingHand { get; set; }

        public int trackId { get; set; }

        public string endOnCondition { get; set; }

        public string trackName { get; set; }

        public int companionSwapColor { get; set; }

        public Speaker speaker { get; set; }

        public bool showHints { get; set; }

        public float hintDelay { get; set; }

        public float initialHintDelay { get; set; }

        public bool executeMove { get; set; }

        public BoostType freeBoost { get; set; }

        public bool boostEnabled { get; set; }

        public bool repeatEndless { get; set; }

        public List<int> deliverySpawningPositions { get; set; }

        /// <summary>
        /// Update only clears and refills these two lists and never replaces them. The trackId of
        /// -1 lasts only until the first Update, which falls back to 0 when the key is absent.
        /// </summary>
        public TutorialStep()
        {
            this.helpingHand = new List<Vector2<int>>();
            this.trackId = -1;
            this.deliverySpawningPositions = new List<int>();
            this.boostEnabled = false;
            this.repeatEndless = false;
        }

        /// <summary>
        /// Only the refill counters are cleared; the loaded step data stays as it is.
        /// </summary>
        public void Reset()
        {
            this._refillCounter.Clear();
        }

        public void Update(JSONNode data)
        {
            this.textKey = data.GetString(TEXT, null);
            this.secondaryTextKey = data.GetString(SECONDARY_TEXT, null);
            this.types = data.GetCollection(TYPES, null);
            this.refillColors = data.GetCollection(REFILL, null);
            this.touchToContinue = data.GetBoolean(TOUCH_TO_CONTINUE, false);
            this.showArrow = data.GetBoolean(SHOW_ARROW, false);
            this.companionCharge = data.GetFloat(COMPANION_CHARGE, 0f);
            this.companionSwapColor = data.GetInt(COMPANION_SWAP_COLOR, -1);
            // When the speaker key is absent, the default string goes to EnumUtils.ParseEnum.
            // freeBoost below follows the same pattern with BoostType.None.
            var speakerValue = data.GetString(SPEAKER, SPEAKER_DEFAULT_VALUE);
            this.speaker = EnumUtils.ParseEnum<Speaker>(speakerValue);
            // Cleared first, so a node without helpingHand leaves an empty list instead of the
            // previous step's positions. Absent x or y values become 0.
            this.helpingHand.Clear();
            JSONArray helpingHandData = data.GetCollection(HELPING_HAND, null);
            if (helpingHandData != null)
            {
                int i = 0;
                int count = helpingHandData.Count;
                while (i < count)
                {
                    JSONNode position = helpingHandData[i];
                    helpingHand.Add(new Vector2<int>
                    {
                        x = position.GetInt("x", 0),
                        y = position.GetInt("y", 0)
                    });
                    i++;
                }
            }

            this.trackId = data.GetInt(TRACK_ID, 0);
            this.trackName = data.GetString(TRACK_NAME, null);
            this.endOnCondition = data.GetString(END_ON_CONDITION_KEY, null);
            this.showHints = data.GetBoolean(SHOW_HINTS, false);
            this.hintDelay = data.GetFloat(HINT_DELAY, -1f);
            this.initialHintDelay = data.GetFloat(INITIAL_HINT_DELAY, -1f);
            this.executeMove = data.GetBoolean(EXECUTE_MOVE, false);
            this.freeBoost =
                EnumUtils.ParseEnum<BoostType>(data.GetString(FREE_BOOST, BoostType.None.ToString()));
            // The current value is the fallback, so without these keys a step keeps what an
            // earlier Update or the constructor (false) set.
            this.boostEnabled = data.GetBoolean(BOOST_ENABLED, this.boostEnabled);
            this.repeatEndless = data.GetBoolean(REPEAT_ENDLESS, this.repeatEndless);
            this.deliverySpawningPositions.Clear();
            JSONArray deliverySpawnData = data.GetCollection(DELIVERY_SPAWN_POS, null);
            if (deliverySpawnData != null)
            {
                foreach (var item in deliverySpawnData)
                {
                    this.deliverySpawningPositions.Add(item.AsInt());
                }
            }
        }

        /// <summary>
        /// With types ["ab","cd"], GetItemType(1, 0) returns "b". Update must have loaded types, y
        /// must be a valid row and x must be below that row's length; otherwise the indexer or
        /// Substring throws.
        /// </summary>
        public string GetItemType(int x, int y)
        {
            string row = this.types[y].AsString();
            return row.Substring(x, 1);
        }

        /// <summary>
        /// Each call for column x raises that column's counter and reads one row higher from the
        /// bottom. With three refill rows, calls for column 2 read indexes 2, 1 and 0. The fourth
        /// call computes index -1 and returns null.
        /// </summary>
        public string GetRefillColor(int x)
        {
            string result = null;
            // Pads the counters with zeros up to index x, so any column can be asked for first.
            for (int i = this._refillCounter.Count; i <= x; i++)
            {
                this._refillCounter.Add(0);
            }

            int rowsUsed = this._refillCounter[x] + 1;
            this._refillCounter[x] = rowsUsed;
            int index = this.refillColors.Count - rowsUsed;
            // An exhausted or empty refill list gives null rather than an exception, but
            // refillColors itself must have been loaded.
            if (index > -1 && this.refillColors.Count > 0 && index < this.refillColors.Count)
            {
                string row = this.refillColors[index].AsString();
                result = row.Substring(x, 1);
                if (result == "-")
                {
                    result = null;
                }
            }

            return result;
        }
    }
}
