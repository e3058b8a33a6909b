/*
 * Callback for a deferred transaction, given only the product id.
 */
namespace Alsanor.Services.InAppPurchase
{
	public delegate void TransactionDeferredEventHandler(string productId);

}
