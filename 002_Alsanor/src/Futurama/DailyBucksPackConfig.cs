/*
 * Holds the daily bucks pack settings. Defaults are set in the constructor and replaced by Update
 * from a JSON node. Duration, amount and product identifier keep their current values when their
 * keys are missing. The two enabled flags fall back to false instead.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public class DailyBucksPackConfig : IUpdateable
    {
        private const string DURATION_KEY = "duration";
        private const string BUCKS_AMOUNT_KEY = "bucksAmount";
	    private const string PRODUCT_IDENTIFIER_KEY = "productIdentifier";

        private const string ENABLED_KEY = "enabled";    
		private const string ENABLED_FOR_PAYERS_KEY = "enabledForPayers";

        /// <summary>
        /// These defaults apply until Update runs. Both flags start false, so the pack stays
        /// disabled before any config arrives.
        /// </summary>
        public DailyBucksPackConfig()
        {
            duration = 30;
            bucksAmount = 100;
	        productIdentifier = "daily_bucks";
        }

        public int duration { get; set; }
        public int bucksAmount { get; set; }
	    public string productIdentifier { get; set; }

        private bool _isEnabled;
        public bool isEnabled
        {
            get { return _isEnabled; }
        }

	    private bool _isEnabledForPayers;
        public bool isEnabledForPayers
        {
            get { return _isEnabledForPayers; }
        }

        public void Update(JSONNode data)
        {
            duration = data.GetInt(DURATION_KEY, duration);
            bucksAmount = data.GetInt(BUCKS_AMOUNT_KEY, bucksAmount);
	        productIdentifier = data.GetString(PRODUCT_IDENTIFIER_KEY, productIdentifier);

            // Unlike the fields above, a missing key switches the pack off rather than keeping the
            // previous setting.
            _isEnabled = data.GetBoolean(ENABLED_KEY, false);
            _isEnabledForPayers = data.GetBoolean(ENABLED_FOR_PAYERS_KEY, false);
        }
    }
}
