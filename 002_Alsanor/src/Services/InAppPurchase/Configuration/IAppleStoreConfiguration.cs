/*
 * Apple store settings; each setter returns the configuration, so calls can be chained.
 */
namespace Alsanor.Services.InAppPurchase.Configuration
{
	public interface IAppleStoreConfiguration : IStoreConfiguration
	{
		IAppleStoreConfiguration SetApplicationUserName(string value);
		IAppleStoreConfiguration EnableVeboseLogging();
	}

}
