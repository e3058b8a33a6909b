/*
 * Callback for a succeeded transaction, given only the product id.
 */
namespace Alsanor.Services.InAppPurchase
{
	public delegate void TransactionSucceededEventHandler(string productId);

}
