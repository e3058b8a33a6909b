/*
 * Store contract that pairs Setup and Purchase with settable callbacks for loaded products,
 * transaction outcomes and native log messages. It also exposes the loaded products and their
 * query state as read-only values.
 */
namespace Alsanor.Services.InAppPurchase
{
	public interface IStore
	{
		/// <summary>
		/// Each handler property is set-only, so += can't be used on it; combine several delegates
		/// first and then assign them once.
		/// </summary>
		ProductsLoadedEventHandler ProductsLoadedEvent
		{
			set;
		}
		
		ShouldFinishTransactionEventEventHandler ShouldFinishTransactionEvent
		{
			set;
		}
		
		TransactionSucceededEventHandler TransactionSucceededEvent
		{
			set;
		}
		
		TransactionDeferredEventHandler TransactionDeferredEvent
		{
			set;
		}
		
		TransactionCancelledEventHandler TransactionCancelledEvent
		{
			set;
		}
		
		TransactionFailedEventHandler TransactionFailedEvent
		{
			set;
		}
		
		LogNativeMessageEventHandler LogNativeMessageEvent
		{
			set;
		}
		
		void Setup(StoreInitData data);
		void Purchase(string productId);
		Alsanor.Services.InAppPurchase.Product[] products { get; }
		ProductQueryState queryState { get; }
	}

}
