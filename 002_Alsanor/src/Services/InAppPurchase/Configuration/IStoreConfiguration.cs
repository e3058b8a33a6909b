namespace Alsanor.Services.InAppPurchase.Configuration
{
	/// <summary>
	/// The settings of one store, as ConfigurationBuilder.Configure hands them out.
	/// </summary>
	public interface IStoreConfiguration
	{
	}

}
