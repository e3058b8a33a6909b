/*
 * Kinds of tracking call numbered 0 to 15; any integer form of a member depends on these explicit
 * numbers staying fixed.
 */
namespace Alsanor.Futurama
{
	public enum TrackingCallId : int
	{
		AppInstalls = 0,
		AppLogins = 1,
		SessionEnd = 2,
		StartOfRound = 3,
		EndOfRound = 4,
		Funnel = 5,
		PayTransaction = 6,
		Facebook = 7,
		RequestSend = 8,
		RequestResponded = 9,
		HardCurrencyTransaction = 10,
		Comic = 11,
		Ad = 12,
		PaymentFunnel = 13,
		Interstitials = 14,
		Collections = 15,
	}

}
