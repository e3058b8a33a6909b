/*
 * Native Apple store bridge: checks whether payments can be made, requests products, adds payments
 * with a quantity and a user name, finishes transactions and looks up product or transaction data
 * by id.
 */
namespace Alsanor.Services.InAppPurchase.Stores
{
	public interface INativeAppleStore
	{
		bool CanMakePayments();
		
		void AddPayment(string productId, int quantity, string appUserName);
		
		void FinishTransaction(string transactionId);
		
		void GetProducts(string[] productIds, int count);
		
		string ProductForId(string productId);
		
		string TransactionDataForId(string transactionId);
		
		void SetGameObjectName(string gameObjectName);
		
		void SetVerboseLogging(bool b);
	}

}
