/*
 * iOS store implementation that talks to a statically linked native library through P/Invoke and
 * receives its results as string callbacks. initialize registers the callback object's name, marks
 * loading as in progress and requests the product ids; the status later read by ProductsLoaded is
 * mapped through the private QueryState enum. Successful transactions are validated through the
 * base class before the native transaction is finished, and a failed validation is reported as
 * ValidationError. Native calls go through virtual wrappers, so a subclass can replace them.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Alsanor.Promises;
using Promise = Alsanor.Promises.Promise;

namespace Alsanor.Services.InAppPurchase
{
    public class AppleStore : AbstractStore
    {
        private const string TRANSACTION_ERROR_NOT_AVAILABLE = "1";
        private const string TRANSACTION_ERROR_NOT_ALLOWED = "2";

        /// <summary>
        /// User name passed with every payment; it is set from StoreInitData in initialize.
        /// </summary>
        protected string _appUserName;
        
        /// <summary>
        /// When the device reports that payments are unavailable, the state becomes
        /// PaymentIsDisabled, which makes Purchase throw.
        /// </summary>
        public AppleStore (string gameObjectName) : base(gameObjectName) {
            if (!canMakePaymentsNative()) {
                this._queryState = ProductQueryState.PaymentIsDisabled;
            }
        }

        #region Native Methods
        /// <summary>
        /// The "__Internal" library name binds these entry points to native code linked into the
        /// app binary.
        /// </summary>
        [DllImport ("__Internal", EntryPoint="setGameObjectName")]
        public extern static void setGameObjectName(string gameObjectName);
        
        [DllImport ("__Internal", EntryPoint="canMakePayments")]
        public extern static bool canMakePayments();
        
        [DllImport ("__Internal", EntryPoint="getProducts")]
        public extern static void getProducts(string[] productIds, int count);
        
        [DllImport ("__Internal", EntryPoint="addPayment")]
        public extern static void addPayment(string productId, int quantity, string appUserName);
        
        [DllImport ("__Internal", EntryPoint="finishTransaction")]
        public extern static void finishTransaction(string transactionId);
        
        [DllImport ("__Internal", EntryPoint="productsLoadedStatus")]
        public extern static int productsLoadedStatus();
        
        [DllImport ("__Internal", EntryPoint="productForId")]
        public extern static AppleProduct productForId(string productId);
        
        [DllImport ("__Internal", EntryPoint="transactionDataForId")]
        public extern static AppleTransaction transactionDataForId(string transactionId);
        #endregion
        
        #region Callbacks
        
        /// <summary>
        /// First waits off the main thread, polling once a second while the state is still None,
        /// then continues on the main thread even if the wait failed. There it fetches the
        /// transaction data and asks OnShouldFinishTransaction, where a rejected promise counts as
        /// false. Only an approved transaction is finished natively, removed from the validated
        /// list and reported as succeeded; any other is reported as failed with ValidationError.
        /// </summary>
        public void TransactionSucceeded(string transactionId) {
            Promise.WithAction(() => {
                while (_queryState == ProductQueryState.None) //this state should be very short
                {
                    Thread.Sleep(1000);
                }
                return true;

            }).Rescue(error => true).QueueOnMainThread(_notImportant => {
                    Transaction transaction = transactionDataForIdNative(transactionId);

                    OnShouldFinishTransaction(transaction).Rescue(error => false).QueueOnMainThread(result => {
                        if (result)
                        {
                            finishTransactionNative(transactionId);
                            // Clears the id from the validated list once the native transaction is
                            // finished; the succeeded path then saves the list.
                            validatedTransactions.Remove(transaction.transactionId);
                            OnTransactionSucceeded(transaction.productId);
                        }
                        else
                        {
                            OnTransactionFailed(transaction.productId, TransactionErrorCode.ValidationError);
                        }
                    });
            });
        }

        // productId is used because the game may be running on the device while the transaction was being made.
        public void TransactionDeferred(string productId) {
            OnTransactionDeferred(productId);
        }

        // productId is used because the game may be running on the device while the transaction was being made.
        public void TransactionCancelled(string productId) {
            OnTransactionCancelled(productId);
        }

        // productId is used because the game may be running on the device while the transaction was being made.
        public void TransactionFailed(string productIdAndErrorCode) {
            // Expects "productId|code"; a string without '|' makes parts[1] throw. Example:
            // "gems|2" gives PaymentNotAllowed, and "gems|7" gives Unknown.
            string[] parts = productIdAndErrorCode.Split('|');
            string productId = parts[0];
            TransactionErrorCode errorCode;
            if (parts[1].Equals(TRANSACTION_ERROR_NOT_AVAILABLE))
            {
                errorCode = TransactionErrorCode.ProductNotAvailable;
            }
            else if (parts[1].Equals(TRANSACTION_ERROR_NOT_ALLOWED))
            {
                errorCode = TransactionErrorCode.PaymentNotAllowed;
            }
            else
            {
                errorCode = TransactionErrorCode.Unknown;
            }
            OnTransactionFailed(productId, errorCode);
        }
        #endregion
        #region AbstractStore Methods
        /// <summary>
        /// Products are cleared and the state set to InProgress before the native request, so
        /// Purchase is refused until ProductsLoaded arrives.
        /// </summary>
        protected override void initialize(StoreInitData data) {
            setGameObjectNameNative(_gameObjectName);
            _queryState = ProductQueryState.InProgress;
            this._appUserName = data.appUserName;
            _products = null;
            getProductsNative(data.productIds, data.productIds.Length);
        }

        /// <summary>
        /// Each purchase asks for a quantity of 1.
        /// </summary>
        protected override void makePurchase(string productId) {
            addPaymentNative(productId, 1, _appUserName);
        }

        protected override int getInternalQueryState() {
            return productsLoadedStatusNative();
        }

        /// <summary>
        /// Status 0 maps to Success, 1 to LessThanExpected, and any other value, including 2, to
        /// Failed.
        /// </summary>
        protected override void setQueryState(int internalQueryState) {
            QueryState queryState = (QueryState)internalQueryState;
            if (queryState == QueryState.LessThanExpected)
            {
                this._queryState = ProductQueryState.LessThanExpected;
            }
            else if (queryState == QueryState.Success)
            {
                this._queryState = ProductQueryState.Success;
            }
            else
            {
                this._queryState = ProductQueryState.Failed;
            }
        }

        protected override Product getProductForId(string productId) {
            return productForIdNative(productId);
        }
        #endregion
        #region Wrapper Native Methods
        /// <summary>
        /// Each wrapper only forwards to its extern function, except the two that copy native
        /// structs into Product and Transaction.
        /// </summary>
        protected virtual void setGameObjectNameNative(string gameObjectName) {
            setGameObjectName(gameObjectName);
        }

        /// <summary>
        /// Called from the AppleStore constructor, so an override in a subclass runs before that
        /// subclass's own constructor body.
        /// </summary>
        protected virtual Boolean canMakePaymentsNative() {
            return canMakePayments();
        }

        protected virtual void getProductsNative(string[] productIds, int count) {
            getProducts(productIds, count);
        }

        protected virtual void addPaymentNative(string productId, int quantity, string appUserName) {
            addPayment(productId, quantity, appUserName);
        }

        protected virtual void finishTransactionNative(string transactionId) {
            finishTransaction(transactionId);
        }

        protected virtual int productsLoadedStatusNative() {
            return productsLoadedStatus();
        }

        /// <summary>
        /// Copies the native product's fields one by one into a new Product.
        /// </summary>
        protected virtual Product productForIdNative(string productId) {
            AppleProduct appleProduct = productForId(productId);
            Product product = new Product();
            product.productId = appleProduct.productId;
            product.title = appleProduct.title;
            product.description = appleProduct.description;
            product.priceAmount = appleProduct.priceAmount;
            product.priceText = appleProduct.priceText;
            product.currencyCode = appleProduct.currencyCode;
            return product;
        }

        /// <summary>
        /// Builds a Transaction from the native data and tags it with StoreId.AppleStore.
        /// </summary>
        protected virtual Transaction transactionDataForIdNative(string transactionId) {
            Transaction transaction = new Transaction ();
            AppleTransaction appleTransaction = transactionDataForId (transactionId);
            transaction.productId = appleTransaction.productId;
            transaction.transactionId = appleTransaction.transactionId;
            transaction.receiptInBase64 = appleTransaction.receiptInBase64;
            transaction.storeId = StoreId.AppleStore;
            return transaction;
        }
        #endregion

        /// <summary>
        /// setQueryState casts the native status integer straight to this enum, so these numbers
        /// are the native codes.
        /// </summary>
        private enum QueryState
        {
            Success = 0,
            LessThanExpected = 1,
            Error = 2
        }
    }
}
