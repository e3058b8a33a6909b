/*
 * Holds starter pack settings with built-in defaults that Update can override from a JSON node.
 */
using UnityEngine;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Pairs an item type string with an amount.
    /// </summary>
    public class StarterPackItem
    {
        public string type;
        public int amount;
    }

    public class StarterPackConfig : IUpdateable
    {
        private const string KEY_UNLOCK_LEVEL = "unlockLevel";
        private const string KEY_TIMER_HOURS = "timerHours";
        private const string KEY_TYPE = "type";
        private const string KEY_AMOUT = "amount";
        private const string KEY_BUNDLE_ID = "bundleId";

        public StarterPackConfig()
        {
            // These defaults stay in effect until Update supplies replacements.
            unlockLevel = 22;
            timerHours = 72;
            bundleId = "starter_pack_1";
        }

        public int unlockLevel { get; set; }
        public int timerHours { get; set; }
        public string bundleId { get; set; }

        public void Update(JSONNode data)
        {
            // Each read passes the current value as its fallback, so later calls layer over the
            // defaults and earlier updates.
            unlockLevel = data.GetInt(KEY_UNLOCK_LEVEL, unlockLevel);
            timerHours = data.GetInt(KEY_TIMER_HOURS, timerHours);
            bundleId = data.GetString(KEY_BUNDLE_ID, bundleId);
        }
    }
}
