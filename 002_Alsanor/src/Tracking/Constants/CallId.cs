/*
 * Short string codes that name tracking calls such as install, session start and end, round start
 * and end, event and funnel step. Because they are const, each value is copied into calling code
 * at compile time.
 */
namespace Alsanor.Tracking.Constants
{
	public static class CallId
	{
		public const string APP_INSTALL = "apa";
		public const string SESSION_START = "pgr";
		public const string SESSION_END = "send";
		public const string ROUND_START = "sor";
		public const string ROUND_END = "eor";
		public const string EVENT = "event";
		public const string FUNNEL_STEP = "funnel";
		public const string HARD_CURRENCY_TRANSACTION = "hact";
		public const string DERIVED_ATTRIBUTION = "macd";
		public const string SDK_USAGE = "sdkuse";
	}

}
