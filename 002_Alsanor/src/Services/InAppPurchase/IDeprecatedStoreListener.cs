/*
 * Older listener contract that is told only when a transaction succeeds.
 */
namespace Alsanor.Services.InAppPurchase
{
	public interface IDeprecatedStoreListener
	{
		void OnTransactionSucceeded(string productId);
	}

}
