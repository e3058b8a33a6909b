/*
 * Shared base for platform in-app stores: it keeps the loaded products and query state, turns
 * native callbacks into calls on caller-set event handlers, and remembers validated transaction
 * ids in PlayerPrefs as one '|'-joined string. Callers must set all six event handlers and then
 * call Setup, which hands off to the subclass's initialize. When the subclass reports products,
 * ProductsLoaded maps the native status through the two abstract query-state hooks and builds one
 * Product per id. Purchase is allowed only once loading reached Success or LessThanExpected, and
 * only for a loaded id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Promises;
using Promise = Alsanor.Promises.Promise;

namespace Alsanor.Services.InAppPurchase
{
    public abstract class AbstractStore : IStore
    {
        public const string VALIDATED_TRANSACTIONS_PREF_KEY = "ValidatedTransactions";
        private const char IDS_DELIMITER = '|';
        
        protected Product[] _products;

        protected string _gameObjectName;

        protected ProductQueryState _queryState = ProductQueryState.None;
        
        /// <summary>
        /// Null until the first read through validatedTransactions, which fills it lazily from
        /// PlayerPrefs.
        /// </summary>
        protected List<string> _validatedTransactions = null;

        protected ProductsLoadedEventHandler _productsLoadedEvent;
        protected ShouldFinishTransactionEventEventHandler _shouldFinishTransactionEvent;
        protected TransactionSucceededEventHandler _transactionSucceededEvent;
        protected TransactionDeferredEventHandler _transactionDeferredEvent;
        protected TransactionCancelledEventHandler _transactionCancelledEvent;
        protected TransactionFailedEventHandler _transactionFailedEvent;
        public LogNativeMessageEventHandler LogNativeMessageEvent { protected get; set; }

        /// <summary>
        /// Loads the list from PlayerPrefs on first access and caches it; later reads and writes go
        /// to the cached list, and persistValidatedTransactions writes it back.
        /// </summary>
        protected List<string> validatedTransactions {
            get {
                if (_validatedTransactions == null) {
                    var splittedValidatedTransactions = PlayerPrefs.GetString (VALIDATED_TRANSACTIONS_PREF_KEY).Split (IDS_DELIMITER);
                    _validatedTransactions = new List<string>(splittedValidatedTransactions);
                }
                return _validatedTransactions;
            }
        }

        public AbstractStore (string gameObjectName)
        {
            this._gameObjectName = gameObjectName;
        }

        public Product[] products {
            get {
                return this._products;
            }
        }
        
        public ProductQueryState queryState {
            get {
                return _queryState;
            }
        }

        /// <summary>
        /// Receives the loaded ids as one '|'-separated string. The subclass status sets the state
        /// first; only Success or LessThanExpected build products, and every other state clears
        /// them. The products-loaded handler is invoked in every case, with null products on
        /// failure.
        /// </summary>
        public void ProductsLoaded(string productsIds) {
            setQueryState (getInternalQueryState ());
            switch (this._queryState) {
                case ProductQueryState.Success:
                case ProductQueryState.LessThanExpected:
                    SetProducts (productsIds);
                    break;
                default:
                    _products = null;
                    break;
            }
            _productsLoadedEvent (_products, this._queryState);
        }
        
        private void SetProducts(string productsIdsString) {
            string[] productsIds = GetProductsIds (productsIdsString);
            CreateProducts (productsIds);
        }
        
        /// <summary>
        /// A null or empty string gives an empty array instead of being split; for example
        /// "gems|coins" gives two ids.
        /// </summary>
        private string[] GetProductsIds(string productsIdsString) {
            string[] productIds = new string[0];
            if (productsIdsString != null && productsIdsString.Length > 0) {
                productIds = productsIdsString.Split (IDS_DELIMITER);
            }
            return productIds;
        }
        
        /// <summary>
        /// Replaces the product array with one entry per id, in input order, each built by the
        /// subclass's getProductForId.
        /// </summary>
        private void CreateProducts(string[] productsIds) {
            _products = new Product[productsIds.Length];
            for (int i = 0; i < productsIds.Length; i++) {
                _products [i] = getProductForId (productsIds [i]);
            }
        }
        
        public ProductsLoadedEventHandler ProductsLoadedEvent {
            set {
                this._productsLoadedEvent = value;
            }
        }
        
        public ShouldFinishTransactionEventEventHandler ShouldFinishTransactionEvent {
            set {
                this._shouldFinishTransactionEvent = value;
            }
        }

        /// <summary>
        /// Resolves true at once for a transaction id already in the validated list, without asking
        /// the handler. Otherwise the handler decides, and on the main thread a true result for a
        /// non-empty id is recorded and written to PlayerPrefs, so a repeated callback for the same
        /// transaction is answered from the list.
        /// </summary>
        protected virtual Promises.Promise<bool> OnShouldFinishTransaction (Transaction transaction) {
            if (!string.IsNullOrEmpty(transaction.transactionId) && validatedTransactions.Contains(transaction.transactionId))
            {
                return Promise.WithAction(() => { return true; });
            }
            return _shouldFinishTransactionEvent (transaction).QueueOnMainThread(result => {
                if (result && !string.IsNullOrEmpty(transaction.transactionId))
                {
                    validatedTransactions.Add(transaction.transactionId);
                    persistValidatedTransactions();
                }
            });
        }
        
        public TransactionSucceededEventHandler TransactionSucceededEvent {
            set {
                this._transactionSucceededEvent = value;
            }
        }
        
        /// <summary>
        /// Removes the given id from the validated list and saves the list before raising the
        /// succeeded handler.
        /// </summary>
        protected virtual void OnTransactionSucceeded(string productId) {
            validatedTransactions.Remove(productId);
            persistValidatedTransactions();
            
            this._transactionSucceededEvent (productId);
        }
        
        public TransactionDeferredEventHandler TransactionDeferredEvent {
            set {
                this._transactionDeferredEvent = value;
            }
        }
        
        protected virtual void OnTransactionDeferred(string productId) {
            this._transactionDeferredEvent (productId);
        }
        
        public TransactionCancelledEventHandler TransactionCancelledEvent {
            set {
                this._transactionCancelledEvent = value;
            }
        }
        
        protected virtual void OnTransactionCancelled(string productId) {
            this._transactionCancelledEvent (productId, string.Empty);
        }

        public TransactionFailedEventHandler TransactionFailedEvent {
            set {
                this._transactionFailedEvent = value;
            }
        }

        protected virtual void OnTransactionFailed(string productId, TransactionErrorCode errorCode) {
            _transactionFailedEvent (productId, errorCode, string.Empty);
        }
        
        /// <summary>
        /// Throws InvalidOperationException unless all six handlers are set, because the later
        /// callbacks invoke them without null checks; only then is the subclass initialised.
        /// </summary>
        public void Setup (StoreInitData data)
        {
            if (_productsLoadedEvent == null || _shouldFinishTransactionEvent == null 
                || _transactionSucceededEvent == null || _transactionFailedEvent == null
                || _transactionDeferredEvent == null || _transactionCancelledEvent == null)
            {
                throw new InvalidOperationException ("You have to set all event handlers before you can call Setup Method.");
            }
            initialize (data);
        }
        
        /// <summary>
        /// Example: while the state is still InProgress, or for an id missing from products, this
        /// throws instead of forwarding to makePurchase.
        /// </summary>
        public void Purchase (string productId) {
            bool canMakePurchase = (this._queryState == ProductQueryState.Success || this._queryState == ProductQueryState.LessThanExpected) && 
                ContainsProductId (productId);
            if (canMakePurchase)
            {
                makePurchase (productId);
            }
            else
            {
                throw new InvalidOperationException ("You didn't wait for products to load, or didn't use a product id received from the store. QueryState: "
                    + this._queryState + " productId: " + productId);
            }
        }
        
        /// <summary>
        /// Linear scan by productId; returns false when no products are loaded.
        /// </summary>
        private bool ContainsProductId (string productId) {
            if (this._products != null)
            {
                foreach (Product product in this._products)
                {
                    if (product.productId == productId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the whole cached list back as one '|'-joined string, overwriting the previous
        /// value.
        /// </summary>
        private void persistValidatedTransactions() {
            string joinedTransactionIds = string.Join(IDS_DELIMITER.ToString(), validatedTransactions.ToArray());
            PlayerPrefs.SetString(VALIDATED_TRANSACTIONS_PREF_KEY, joinedTransactionIds);
        }
            
        /// <summary>
        /// Subclass hooks: initialize starts product loading, the query-state pair reads and maps
        /// the native load status, getProductForId builds a Product, and makePurchase starts a
        /// payment.
        /// </summary>
        protected abstract void initialize(StoreInitData data);
        
        protected abstract int getInternalQueryState();
        
        protected abstract void setQueryState(int internalQueryState);

        protected abstract Product getProductForId(string productId);
        
        protected abstract void makePurchase(string productId);

    }
}
