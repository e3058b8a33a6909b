/*
 * Callback for a failed transaction, given the product id, an error code and a message.
 */
namespace Alsanor.Services.InAppPurchase
{
	public delegate void TransactionFailedEventHandler(string productId, TransactionErrorCode errorCode, string message);

}
