/*
 * Why store setup failed; PurchasingUnavailable, at 0, is the default value.
 */
namespace Alsanor.Services.InAppPurchase
{
	public enum InitializationFailureReason : int
	{
		PurchasingUnavailable = 0,
		NoProductsAvailable = 1,
		AppNotKnown = 2,
	}

}
