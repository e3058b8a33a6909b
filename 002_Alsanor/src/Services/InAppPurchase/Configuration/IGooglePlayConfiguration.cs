/*
 * Google Play settings: a public key and logging switches, each returning the configuration so
 * calls can be chained.
 */
namespace Alsanor.Services.InAppPurchase.Configuration
{
	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		IGooglePlayConfiguration SetPublicKey(string key);
		IGooglePlayConfiguration EnableVeboseLogging();
		IGooglePlayConfiguration EnableRelayLoggingToUnity();
	}

}
