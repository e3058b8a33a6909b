/*
 * Asks, for a given transaction, whether to finish it and answers through a promise of bool.
 */
namespace Alsanor.Services.InAppPurchase
{
	public delegate Promises.Promise<bool> ShouldFinishTransactionEventEventHandler(Alsanor.Services.InAppPurchase.Transaction transaction);

}
