/*
 * String labels for tracking. The CURRENCY_TRANSACTION constants name the item or type of a
 * currency transaction, and the FEATURE_TRACKING constants name a feature. Because they are const,
 * each value is copied into calling code at compile time, so changing a value needs every
 * dependent assembly rebuilt before it takes effect there.
 */
namespace Alsanor.Futurama
{
	public static class TrackingConstants
	{
		public const string CURRENCY_TRANSACTION_ITEM_EXTRA_MOVES = "extra_moves";
		public const string CURRENCY_TRANSACTION_ITEM_EXTRA_HEALTH = "extra_health";
		public const string CURRENCY_TRANSACTION_ITEM_CLIMBER_CONTINUE = "climber_continue";
		public const string CURRENCY_TRANSACTION_TYPE_IG_BOOST = "ig_boost";
		public const string CURRENCY_TRANSACTION_TYPE_POST_BOOST = "post_boost";
		public const string CURRENCY_TRANSACTION_TYPE_CARDS = "cards";
		public const string CURRENCY_TRANSACTION_TYPE_BUNDLE = "bundle";
		public const string CURRENCY_TRANSACTION_TYPE_CARD = "single_card";
		public const string CURRENCY_TRANSACTION_TYPE_DIAMOND_WHEEL = "d_wheel";
		public const string CURRENCY_TRANSACTION_TYPE_CASH_SPIN = "spin";
		/// <summary>
		/// TYPE_LIVES and ITEM_LIVES share the value "lives", so a received string alone can't tell
		/// which of the two constants produced it.
		/// </summary>
		public const string CURRENCY_TRANSACTION_TYPE_LIVES = "lives";
		public const string CURRENCY_TRANSACTION_ITEM_LIVES = "lives";
		public const string FEATURE_TRACKING_TYPE_STORY_BOOK = "Storybook";
		public const string FEATURE_TRACKING_TYPE_SHIP_SELECTOR = "ShipSelector";
		public const string FEATURE_TRACKING_TYPE_TWITCHER = "Twitcher";
		public const string FEATURE_TRACKING_TYPE_METAMAP = "Metamap";
		public const string FEATURE_TRACKING_TYPE_AD_SPIN = "Wheel";
		/// <summary>
		/// This equals CURRENCY_TRANSACTION_TYPE_DIAMOND_WHEEL ("d_wheel"), while
		/// CURRENCY_TRANSACTION_TYPE_CASH_SPIN is "spin", so the two cash-spin constants carry
		/// different strings.
		/// </summary>
		public const string FEATURE_TRACKING_TYPE_CASH_SPIN = "d_wheel";
		public const string FEATURE_TRACKING_TYPE_OFFER = "Offer";
		public const string FEATURE_TRACKING_TYPE_FACEBOOK_LOGIN = "FacebookLogin";
		public const string FEATURE_TRACKING_TYPE_HC_SUBSCRIPTION = "hc_subscription";
		public const string FEATURE_TRACKING_TYPE_READER_DETECTION = "Reader";
		public const string FEATURE_TRACKING_TYPE_COLLECTIONS = "Collections";
		public const string FEATURE_TRACKING_TYPE_ADD_LIVES = "out_of_lives";
	}

}
