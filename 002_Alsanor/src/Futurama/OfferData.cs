/*
 * Holds one timed offer read from JSON: its id, an active flag, a UTC start and end, a limit, and
 * a list of groups that each tie a spend and progress threshold to a bundle id. Update fills every
 * field from a node. GetBundleId walks the groups in config order to choose the bundle for a
 * player.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class OfferData : IUpdateable
    {
        public const string KEY_ID = "id";
        public const string KEY_ACTIVE = "active";
        public const string KEY_START = "start";
        public const string KEY_END = "end";
        public const string KEY_LIMIT = "limit";
        public const string KEY_GROUPS = "groups";

        /// <summary>
        /// K accepts the "Z" that ParseDateTime appends, so config times written without a zone are
        /// read as UTC.
        /// </summary>
        public const string DATE_TIME_FORMAT_STRING = "yyyy/M/d H:mK";

        public string id
        {
            get;
            set;
        }

        public bool active
        {
            get;
            set;
        }

        public DateTime start
        {
            get;
            set;
        }

        public DateTime end
        {
            get;
            set;
        }

        public int limit
        {
            get;
            set;
        }

        public List<GroupData> groups
        {
            get;
            set;
        }

        public OfferData ()
        {
            groups = new List<GroupData> ();
        }

        public OfferData (JSONNode data)
        {
            Update (data);
        }

        /// <summary>
        /// Returns the bundle of the first group, in list order, whose minimum spend and minimum
        /// world/level the player meets, or null when no group matches. Example: if groups need 0
        /// and then 10 spent, a player who spent 20 meets both, and the first group's bundle is
        /// returned.
        /// </summary>
        public string GetBundleId (float totalSpent, Progress highestWorldLevel)
        {
            string bundleId = null;
            foreach (var group in groups) {
                if (totalSpent >= group.minTotalSpent && (highestWorldLevel > group.minWorldLevel || highestWorldLevel == group.minWorldLevel)) {
                    bundleId = group.bundleId;
                    break;
                }
            }
            return bundleId;
        }

        public bool ContainsBundleId (string packageId)
        {
            return groups.Find ((item) => {
                return item.bundleId == packageId;
            }) != null;
        }

        public void Update (JSONNode data)
        {
            id = data.GetString (KEY_ID);

            // id is read before the try so the error log can name the offer. A throw leaves every
            // field after the failing read at its earlier value, or at its default when called
            // from the JSON constructor.
            try {
                start = ParseDateTime (data.GetString (KEY_START));
                end = ParseDateTime (data.GetString (KEY_END));

                active = data.GetBoolean (KEY_ACTIVE);
                limit = data.GetInt (KEY_LIMIT);
                groups = data.GetNode (KEY_GROUPS).ToList<GroupData> (node => new GroupData (node), "{0}");
            } catch (Exception ex) {
                Log.ErrorFormat ("OFFERS : FAILED TO PARSE OFFER DATA id = {0} exception: {1}", id, ex.Message);
            }
        }

        private DateTime ParseDateTime (string dateTimeString)
        {
            // ParseExact with the appended "Z" gives a local-kind time, and ToUniversalTime turns
            // it back into the same instant with Kind Utc.
            return DateTime.ParseExact (dateTimeString + "Z", DATE_TIME_FORMAT_STRING, global::System.Globalization.CultureInfo.InvariantCulture).ToUniversalTime ();
        }

        public class GroupData
        {
            public const string KEY_MIN_TOTAL_SPENT = "minTotalSpent";
            public const string KEY_BUNDLE_ID = "bundleId";
            public const string KEY_MIN_WORLD_LEVEL = "minWorldLevel";

            public float minTotalSpent
            {
                get;
                set;
            }

            public string bundleId
            {
                get;
                set;
            }
            
            public Progress minWorldLevel
            {
                get;
                set;
            }

            public GroupData ()
            {
                minWorldLevel = new Progress ();
            }

            public GroupData (JSONNode data)
            {
                minTotalSpent = data.GetFloat (KEY_MIN_TOTAL_SPENT);
                bundleId = data.GetString (KEY_BUNDLE_ID);

                // The Progress is created before Update, so its fields come from the group's own
                // node.
                minWorldLevel = new Progress ();
                minWorldLevel.Update (data.GetNode (KEY_MIN_WORLD_LEVEL));
            }
        }
    }
}
