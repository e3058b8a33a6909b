/*
 * Names each config by a lower-case string id, as constants so that callers share one spelling.
 */
namespace Alsanor.Futurama
{
	public class ConfigId 
	{
		/// <summary>
		/// These are const, so the compiler copies each value into every place that uses it. Code
		/// compiled in another assembly keeps the old string until it is rebuilt after a change
		/// here.
		/// </summary>
		public const string GENERAL = "general";
		public const string SETTINGS = "settings";
		public const string SETTINGS_VIEW = "settings_view";
		public const string SETTINGS_PROGRESSIVE = "settings_progressive";
		public const string SETTINGS_ADAPTIVE_DIFFICULTY = "settings_adaptive_difficulty";
		public const string SETTINGS_SMART_REFILL = "settings_smart_refill";
		public const string SETTINGS_RELEASE_DATES = "settings_release_dates";
		public const string SETTINGS_AB_TESTS = "settings_ab_tests";
		public const string SETTINGS_TWITCHER = "settings_twitcher";
		public const string SETTINGS_ADSPIN = "settings_adspin";
		public const string SETTINGS_DIAMOND_WHEEL = "settings_diamond_wheel";
		public const string SETTINGS_EPILOGUE_ART_GALLERY = "settings_epilogue_art_gallery";
		public const string SETTINGS_DEEPLINKS = "settings_deeplinks";
		public const string LEVELS = "levels";
		public const string WORLDS = "worlds";
		public const string PRICING = "pricing";
		public const string UI = "ui";
		public const string UI_LEVELEDITOR = "ui_leveleditor";
		public const string UI_SCREENVIEWER = "ui_screenviewer";
		public const string TUTORIALS = "tutorials";
		/// <summary>
		/// BOOSTS maps to "game_boosts", and several settings ids add a "settings_" prefix to a
		/// name used elsewhere, such as "settings_twitcher" beside "twitcher". Ids therefore cannot
		/// be derived from constant names.
		/// </summary>
		public const string BOOSTS = "game_boosts";
		public const string TWITCHER = "twitcher";
		public const string CDN = "cdn";
		public const string EVENTS = "events";
		public const string OFFERS = "offers";
		public const string COLLECTIONS = "collections";
		public const string SHIPS = "ships";
		public const string SHOP = "shop";
		public const string SETTINGS_BUYER_TUTORIALS = "settings_buyer_tutorials";
		public const string ANNOUNCEMENT = "announcement";
		public const string CREDITS = "credits";
	}
}
