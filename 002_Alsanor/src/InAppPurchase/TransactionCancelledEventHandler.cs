/*
 * Callback for a cancelled transaction, given the product id and a message.
 */
namespace Alsanor.Services.InAppPurchase
{
	public delegate void TransactionCancelledEventHandler(string productId, string message);

}
