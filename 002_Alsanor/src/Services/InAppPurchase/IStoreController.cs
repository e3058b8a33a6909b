/*
 * Starts purchases by product or by id, confirms pending purchases, reloads products and
 * transactions, and holds a settable product list.
 */
using System.Collections.Generic;

namespace Alsanor.Services.InAppPurchase
{
	public interface IStoreController
	{
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
		
		void ConfirmPendingPurchase(Product product);
		
		void ReinitializeProductsAndTransactions();
		List<Product> Products
		{
			get; set;
		}
	}

}
