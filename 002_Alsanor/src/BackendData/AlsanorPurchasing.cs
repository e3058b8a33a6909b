using System.Collections.Generic;
using Alsanor.Promises;
using Alsanor.Services.InAppPurchase;
using UnityEngine;
using Product = Alsanor.Services.InAppPurchase.Product;

namespace BackendData
{
	/// <summary>
	/// Puts a store listener on the Google Play store, the store the game starts on every
	/// platform. Every product load ends in OnInitialized or OnInitializedFailed. A paid
	/// purchase goes to ProcessPurchase, and the store finishes it only when ProcessPurchase says
	/// Complete or ConfirmPendingPurchase is called for its product; an unconfirmed purchase stays
	/// pending with the store.
	/// </summary>
	public class AlsanorPurchasing : IStoreController
	{
		private const string STORE_GAME_OBJECT_NAME = "AlsanorPurchasing";

		private readonly IStoreListener _listener;
		private readonly IStore _store;
		private readonly StoreInitData _initData;
		/// <summary>
		/// The purchases asked about in ProcessPurchase, by product id, until the store reports
		/// them finished.
		/// </summary>
		private readonly Dictionary<string, Deferred<bool>> _asked = new Dictionary<string, Deferred<bool>>();

		public List<Product> Products { get; set; }

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			new AlsanorPurchasing(listener, builder);
		}

		private AlsanorPurchasing(IStoreListener listener, ConfigurationBuilder builder)
		{
			_listener = listener;
			_initData = new StoreInitData { productIds = builder.productIds.ToArray(), publicKey = builder.publicKey };
			_store = CreateStore();
			_store.ProductsLoadedEvent = OnProductsLoaded;
			_store.ShouldFinishTransactionEvent = OnShouldFinishTransaction;
			_store.TransactionSucceededEvent = OnTransactionSucceeded;
			_store.TransactionDeferredEvent = listener.OnPurchaseDeferred;
			_store.TransactionCancelledEvent = (productId, message) => OnPurchaseFailed(productId, PurchaseFailureReason.UserCancelled, message);
			_store.TransactionFailedEvent = (productId, errorCode, message) => OnPurchaseFailed(productId, ToFailureReason(errorCode), message);
			_store.LogNativeMessageEvent = listener.OnLogNativeMessage;
			_store.Setup(_initData);
		}

		/// <summary>
		/// The Google Play store gets a game object of its name, through which the native side
		/// calls back.
		/// </summary>
		private static IStore CreateStore()
		{
			var store = new GooglePlayStore(STORE_GAME_OBJECT_NAME);
			new GameObject(STORE_GAME_OBJECT_NAME).AddComponent<GooglePlayStoreBehaviour>().store = store;
			return store;
		}

		public void InitiatePurchase(Product product)
		{
			InitiatePurchase(product.productId);
		}

		public void InitiatePurchase(string productId)
		{
			_store.Purchase(productId);
		}

		public void ConfirmPendingPurchase(Product product)
		{
			Deferred<bool> asked;
			if (_asked.TryGetValue(product.productId, out asked))
			{
				asked.Fulfill(true);
			}
		}

		/// <summary>
		/// Sets the store up again, which loads the products anew and ends in OnInitialized or
		/// OnInitializedFailed once more.
		/// </summary>
		public void ReinitializeProductsAndTransactions()
		{
			_store.Setup(_initData);
		}

		private void OnProductsLoaded(Product[] products, ProductQueryState state)
		{
			if (state == ProductQueryState.Success || state == ProductQueryState.LessThanExpected)
			{
				Products = new List<Product>(products);
				_listener.OnInitialized(this);
			}
			else
			{
				Products = null;
				_listener.OnInitializedFailed(state == ProductQueryState.PaymentIsDisabled ? InitializationFailureReason.PurchasingUnavailable : InitializationFailureReason.NoProductsAvailable);
			}
		}

		private Promise<bool> OnShouldFinishTransaction(Transaction transaction)
		{
			var asked = new Deferred<bool>();
			_asked[transaction.productId] = asked;
			if (_listener.ProcessPurchase(new PurchaseEventArgs(transaction)) == PurchaseProcessingResult.Complete)
			{
				asked.Fulfill(true);
			}
			return asked.promise;
		}

		/// <summary>
		/// A store that finishes a purchase without asking first has it reported
		/// to ProcessPurchase here, with no receipt.
		/// </summary>
		private void OnTransactionSucceeded(string productId)
		{
			if (!_asked.Remove(productId))
			{
				_listener.ProcessPurchase(new PurchaseEventArgs(new Transaction { productId = productId }));
			}
		}

		private void OnPurchaseFailed(string productId, PurchaseFailureReason reason, string message)
		{
			Product product = Products == null ? null : Products.Find(p => p.productId == productId);
			_listener.OnPurchaseFailed(new PurchaseFailedEventArgs(product ?? new Product { productId = productId }, reason, message));
		}

		private static PurchaseFailureReason ToFailureReason(TransactionErrorCode errorCode)
		{
			switch (errorCode)
			{
				case TransactionErrorCode.ProductNotAvailable:
					return PurchaseFailureReason.ProductUnavailable;
				case TransactionErrorCode.PaymentNotAllowed:
					return PurchaseFailureReason.PaymentDeclined;
				case TransactionErrorCode.ValidationError:
					return PurchaseFailureReason.SignatureInvalid;
				default:
					return PurchaseFailureReason.Unknown;
			}
		}
	}
}
