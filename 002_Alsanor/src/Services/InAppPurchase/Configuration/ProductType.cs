/*
 * Product kinds; Consumable is the only member and the default value.
 */
namespace Alsanor.Services.InAppPurchase.Configuration
{
	public enum ProductType : int
	{
		Consumable = 0,
	}

}
