/*
 * Read-only access to the A/B test groups and their tracking data.
 */
namespace Alsanor.Services.ConfigService.ABTesting
{
	public interface ISbsABTesting
	{
		string trackingData { get; }
		string abTestGroups { get; }
	}

}
