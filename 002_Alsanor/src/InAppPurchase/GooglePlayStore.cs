/*
 * Android backend for AbstractStore. It calls into the native UnityBridge class to initialize,
 * buy, query and consume, and it receives native results through public methods named after each
 * event. A paid purchase is parsed into a Transaction and checked through
 * OnShouldFinishTransaction; it is consumed only when the check returns true. Product data arrives
 * as a JSON string and the query state as an int, and both are converted here into Product and
 * ProductQueryState.
 */
using Promises;
using UnityEngine;
using Alsanor.Foundation.Json;

namespace Alsanor.Services.InAppPurchase
{
    public class GooglePlayStore : AbstractStore
    {
        // Error constants copied from Java constants
        private const string TRANSACTION_ERROR_NOT_AVAILABLE = "1";
        private const string TRANSACTION_ERROR_NOT_ALLOWED = "2";
        // State copied from Java constants
        public enum QueryState
        {
            /// <summary>
            /// setQueryState casts the native int directly to this enum, so these numbers must
            /// match what GetProductQueryState returns.
            /// </summary>
            NotInitialized = -1,
            InProgress = 0,
            Success = 1,
            LessThanExpected = 2,
            PaymentIsDisabled = 3,
            Failed = 4
        }

        /// <summary>
        /// Static Java bridge class; every native call made by this class goes through it.
        /// </summary>
        protected AndroidJavaClass androidNative = new AndroidJavaClass("com.alsanor.androidstore.UnityBridge");

        /// <summary>
        /// The game object name is handed to the native Initialize call, together with the product
        /// ids and the public key.
        /// </summary>
        public GooglePlayStore(string gameObjectName) : base(gameObjectName) {}

        // Methods used by native part

        public void PaymentSucceeded(string purchaseJson)
        {
            var transaction = getTransaction(purchaseJson);
            // A rejected check is rescued as false, and the decision is then handled on the main
            // thread, where the consume call or the failure report is issued.
            OnShouldFinishTransaction(transaction)
                .Rescue(error => false)
                .QueueOnMainThread(result =>
                {
                    // Android doesn't have transaction finish concept, so we have to consume the purchase when we could finish the transaction
                    if (result)
                    {
                        androidNative.CallStatic("ConsumePurchase", transaction.productId);
                    }
                    else
                    {
                        // A false or failed check reports a ValidationError for the product and
                        // leaves the purchase unconsumed.
                        OnTransactionFailed(transaction.productId, TransactionErrorCode.ValidationError);
                    }
                });
        }

        public void TransactionSucceeded(string productId)
        {
            OnTransactionSucceeded(productId);
        }

        private Transaction getTransaction(string purchaseJson)
        {
            // Reads productId and orderId from the purchase JSON, and keeps the whole JSON string
            // as the receipt.
            var transaction = new Transaction();
            var json = JSON.Deserialize(purchaseJson);
            transaction.productId = (string)json["productId"];
            transaction.transactionId = (string)json["orderId"];
            transaction.receiptInBase64 = purchaseJson;
            // The signature is not taken from the JSON; it is fetched from the native side at
            // parse time as the last purchase signature it holds.
            transaction.signature = androidNative.CallStatic<string>("GetLastPurchaseSignature");
            transaction.storeId = StoreId.GooglePlayStore;
            return transaction;
        }


        public void TransactionCancelled(string productId)
        {
            OnTransactionCancelled(productId);
        }

        public void TransactionFailed(string productId)
        {
            // Native failures arrive with only a product id, so they are always reported as
            // Unknown.
            OnTransactionFailed(productId, TransactionErrorCode.Unknown);
        }

        // Methods coming from unity side


        /// <summary>
        ///     Initializes the store interface. Must be called before any other methods.
        ///     Subscribe to public methods as receivers to get the InAppPurchase store native signals
        /// </summary>
        protected override void initialize(StoreInitData data)
        {
            // The native arguments are, in order, the product ids, the receiver game object name
            // and the public key.
            androidNative.CallStatic("Initialize", new object[]
                {data.productIds, _gameObjectName, data.publicKey});
        }

        protected override void makePurchase(string productId)
        {
            androidNative.CallStatic("MakePurchase", productId);
        }

        protected override int getInternalQueryState()
        {
            return androidNative.CallStatic<int>("GetProductQueryState");
        }

        protected override void setQueryState(int internalQueryState)
        {
            // Only LessThanExpected, Success and PaymentIsDisabled map to their own states;
            // NotInitialized, InProgress, Failed and any unknown value all become Failed.
            var internalState = (QueryState) internalQueryState;
            if (internalState == QueryState.LessThanExpected)
            {
                _queryState = ProductQueryState.LessThanExpected;
            }
            else if (internalState == QueryState.Success)
            {
                _queryState = ProductQueryState.Success;
            }
            else if (internalState == QueryState.PaymentIsDisabled)
            {
                _queryState = ProductQueryState.PaymentIsDisabled;
            }
            else
            {
                _queryState = ProductQueryState.Failed;
            }
        }
        
        protected override Product getProductForId(string productId)
        {
            var productJson = androidNative.CallStatic<string>("GetProductData", productId);
            return productFromJsonString(productJson);
        }

        private Product productFromJsonString(string jsonData)
        {
            var json = JSON.Deserialize(jsonData);
            var product = new Product();
            product.productId = (string) json["productId"];
            product.title = (string) json["title"];
            product.description = (string) json["description"];
            product.priceText = (string) json["price"];
            // price_amount_micros holds millionths of the currency unit, so 990000 gives
            // priceAmount 0.99, while priceAmountMicros keeps 990000.
            product.priceAmount = json["price_amount_micros"].AsFloat() / 1000000;
            product.priceAmountMicros = json["price_amount_micros"].AsInt();
            product.currencyCode = (string) json["price_currency_code"];
            return product;
        }
    }
}
