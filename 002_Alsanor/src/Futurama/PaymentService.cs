/*
 * Runs in-app purchases for shop bundles: it registers USD-priced bundles with the store, keeps
 * the store's product list and display prices, and carries each purchase through store checkout,
 * receipt validation and a final result signal. RequestProductInfo must come first, because
 * purchases and prices depend on the controller and products delivered to OnInitialized. After a
 * purchase, ProcessPurchase validates the receipt through OnTransactionShouldFinish and confirms
 * it only on success, while OnPurchaseFailed and OnPurchaseDeferred report other outcomes. Every
 * outcome ends in TransactionComplete, which restores the life cycle mode to Unity and dispatches
 * purchaseFinishedSignal. The bundle being bought is kept in persistent data so that RetryToBuy
 * can resume it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Alsanor.Services.Payment;
using Alsanor.UnityFramework;
using Alsanor.UserSignals;
using Alsanor.Utils;
using Alsanor.Services.InAppPurchase;
using Alsanor.Services.InAppPurchase.Configuration;
using BackendData;

namespace Alsanor.Futurama
{
    public class PaymentService : MonoBehaviour, IStoreListener, IPaymentService
    {
        private const string VALIDATED_TRANSACTIONS_PREF_KEY = "ValidatedTransactions";
        private const char IDS_DELIMITER = '|';
        /// <summary>
        /// File name under StoragePaths.SecureStoragePath where the pending bundle data is loaded
        /// from in Awake.
        /// </summary>
        private const string PERSISTENT_DATA_FILENAME = "paymentPersistentData";

        public enum ProductStatusUpdate
        {
            NewDataAvailable,
            FailedToRetrieve
        }

        public enum PurchaseResult
        {
            Success,
            Failed,
            Cancelled,
            Deferred,
        }

        /// <summary>
        /// Both signals are set from outside and may be left null; the broadcast helpers check for
        /// null before dispatching, so leaving them unset only silences the events.
        /// </summary>
        public PaymentServiceStatusChangedSignal paymentServiceStatusChangedSignal { private get; set; }
        public PurchaseFinishedSignal purchaseFinishedSignal { private get; set; }

        /// <summary>
        /// True until OnInitialized stores a controller, and true again after OnInitializedFailed
        /// clears it.
        /// </summary>
        public bool paymentsDisabled { get { return _storeController == null; } }
        public bool hasProductDetails { get { return _products.Count != 0; } }

        private List<Alsanor.Services.InAppPurchase.Product> _products = new List<Alsanor.Services.InAppPurchase.Product>();
        /// <summary>
        /// Keyed by store product id and filled only with USD-priced bundles by InitProductInfo; it
        /// supplies USD prices for tracking and the requested ids for the missing-product warning.
        /// </summary>
        private IDictionary<string, ShopBundle> _productInfoMap = new SortedDictionary<string, ShopBundle>();
        /// <summary>
        /// Store product id to display price, rebuilt on each OnInitialized; GetPrice reads from
        /// it.
        /// </summary>
        private Dictionary<string, string> _idFormattedPriceMap = new Dictionary<string, string>();

        /// <summary>
        /// Deduplicated product ids registered with the store; the production check in
        /// OnInitialized compares its length with the number of returned products.
        /// </summary>
        private string[] _productIdsArray;
        private bool _initialized;

        // Fields for Object References
        private LifeCycleService _lifeCyleService;
        private TrackingService _trackingService;
        private PersistentData<PaymentServiceData> _persistentData;
        private IStoreController _storeController = null;
        private string _lastId;

        /// <summary>
        /// Text whose characters are the only ones kept from a store price string when its currency
        /// code has no culture mapping; CreateFormattedPrice needs it assigned in that case.
        /// </summary>
        public TextAsset supportedCharacterAsset;

        /// <summary>
        /// The bundle whose purchase is in progress, held inside the persistent data object; Buy
        /// and RetryToBuy read and write it.
        /// </summary>
        public ShopBundle bundleToPurchase
        {
            get { return _persistentData.data.bundleToPurchase; }
            set 
            { 
                _persistentData.data.bundleToPurchase = value;
                _persistentData.Load();
            }
        }

        /// <summary>
        /// Runs when Unity creates the component, before any purchase call: it loads stored payment
        /// data and takes the life cycle and tracking services from the same GameObject, where
        /// either may be absent and is then null-checked at each use.
        /// </summary>
        private void Awake()
        {
            _initialized = false;

            // Create persistence data
            string filepath = Path.Combine(StoragePaths.SecureStoragePath, PERSISTENT_DATA_FILENAME);
            _persistentData = new PersistentData<PaymentServiceData>(filepath);
            // Loading here lets a bundleToPurchase stored earlier be read back, which RetryToBuy
            // depends on.
            _persistentData.Load();

            // get life cycle service from game object
            _lifeCyleService = GetComponent<LifeCycleService>();
            _trackingService = GetComponent<TrackingService>();

        }

        /// <summary>
        /// Registers the USD-priced bundles as consumable products; store results arrive later in
        /// OnInitialized or OnInitializedFailed.
        /// </summary>
        public void RequestProductInfo(List<ShopBundle> bundles)
        {
            InitProductInfo(bundles);

            // Build Configuration
            ConfigurationBuilder configurationBuilder = new ConfigurationBuilder();

            configurationBuilder.AddConsumableProducts(_productIdsArray);

            // The first call initializes purchasing with this object as listener; later calls ask
            // the existing controller to reload products and transactions.
            if (!_initialized)
            {
                configurationBuilder.Configure<IGooglePlayConfiguration>()
                            .SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

                AlsanorPurchasing.Initialize(this, configurationBuilder);
                // Set right after Initialize, before the asynchronous callback, so a second call
                // made before OnInitialized arrives takes the reinitialize branch while
                // _storeController is still null.
                _initialized = true;
            }
            else 
            {
                _storeController.ReinitializeProductsAndTransactions();
            }
        }

        /// <summary>
        /// Looks up the display price built in OnInitialized.
        /// </summary>
        public string GetPrice(string id)
        {
            string returnValue = String.Empty;
            _idFormattedPriceMap.TryGetValue(id, out returnValue);
            Log.Assert(returnValue != String.Empty, "PAYMENT : COULD NOT FIND PRICE FOR ID = " + id);
            return returnValue;
        }

        /// <summary>
        /// Computes the price before a percentage discount by dividing the store price by the
        /// remaining fraction, e.g. 7.99 with discount 20 gives 7.99 / 0.8 = 9.9875, formatted as
        /// currency in the culture mapped from the product's currency code.
        /// </summary>
        public string GetOriginalPrice(string id, int discount)
        {
            string formattedOriginalPriceString = String.Empty;

            Alsanor.Services.InAppPurchase.Product product = GetProductWithId(id);
            string cultureString = string.Empty;
            if (product != null)
            {
                // Without a culture mapping for the currency, or for an unknown product, the
                // result stays empty rather than falling back to the raw price text.
                if (product.currencyCode != null && LocalizationConstant.cultureNameForCurrency.TryGetValue(product.currencyCode, out cultureString))
                {
                    CultureInfo culture = CultureInfo.CreateSpecificCulture(cultureString);
                    formattedOriginalPriceString = (product.priceAmount / (1.0f - discount / 100.0f)).ToString("C", culture);
                }
            }
            else
            {
                Log.WarningFormat("PAYMENT: Couldn't get product for id: {0}", id);
            }
            return formattedOriginalPriceString;
        }

        /// <summary>
        /// Records the bundle as pending, switches the life cycle to Native mode while the store UI
        /// is shown, then starts the store purchase; the outcome arrives later through the store
        /// callbacks.
        /// </summary>
        public void Buy(ShopBundle bundle)
        {
            // A bundle still set from an earlier attempt is only logged and then overwritten.
            if (bundleToPurchase != null)
            {
                Log.Warning("PAYMENT : Uncompleted bundle purchase in persistent data: {0}", bundleToPurchase.id);
            }

            bundleToPurchase = bundle;
            Log.Info("PAYMENT : STARTING PURCHASE " + bundle.productId);
            HandleSetLifeCycleServiceMode(LifeCycleService.Mode.Native);
            Alsanor.Services.InAppPurchase.Product product = GetProductWithId(bundle.productId);
            // Three cases: the product is known so the purchase starts; the store has a product
            // list without this id so the failure is reported through the normal result path; or
            // no list is loaded yet, which throws.
            if (product != null)
            {
                _storeController.InitiatePurchase(bundle.productId);
            }
            else if (_storeController.Products != null)
            {
                OnTransactionFailed(bundle.productId,TransactionErrorCode.ProductNotAvailable,"product does not exist");
            }
            else
            {
                throw new InvalidOperationException("You didn't wait for products to load, or didn't use a product id received from the store. ProductId: " + bundle.productId);
            }
        }

        /// <summary>
        /// Buys the stored bundle again, including one loaded from persistent data in Awake; does
        /// nothing when no bundle is stored.
        /// </summary>
        public void RetryToBuy()
        {
            if (bundleToPurchase != null)
            {
                Buy(bundleToPurchase);
            }
        }

        /// <summary>
        /// Store callback after initialization: it keeps the controller, copies the product list,
        /// builds display prices and then signals that new data is available.
        /// </summary>
        public void OnInitialized(IStoreController controller)
        {
            _storeController = controller;
            Log.Info("PAYMENT : RECEIVED PRODUCTLIST COUNT = " + (_storeController.Products == null ? "null" : _storeController.Products.Count.ToString()) + " / " + _productInfoMap.Count);
            _products = new List<Alsanor.Services.InAppPurchase.Product>(_storeController.Products.ToArray());
            // Cleared before rebuilding so that prices of products the store no longer returns do
            // not linger.
            _idFormattedPriceMap.Clear();
            // generate and set price display strings
            for (int i = 0; i < _products.Count; i++)
            {
                var product = _products[i];
                _idFormattedPriceMap[product.productId] = CreateFormattedPrice(product);
            }
            // check if any of our wanted ids is missing (for some reason)
            if (BuildEnvironmentService.type == BuildEnvironmentTypeId.Production && _products.Count < _productIdsArray.Length)
            {
                // Starts from the received products and removes each of their ids from the
                // requested ids, so what is left in accepted is the ids not returned, e.g.
                // requested a, b, c with a and c received leaves b.
                List<Alsanor.Services.InAppPurchase.Product> missing = new List<Alsanor.Services.InAppPurchase.Product>(_products);
                List<string> accepted = new List<string>(_productInfoMap.Keys);
                foreach (var product in missing)
                {
                    accepted.Remove(product.productId);
                }
                Log.WarningFormat("PAYMENT : THE FOLLOWING PRODUCTS ARE NO LONGER AVAILABLE [{0}]", string.Join(",", accepted.ToArray()));
            }
            HandleBroadcastStatusUpdate(ProductStatusUpdate.NewDataAvailable);
        }

        /// <summary>
        /// Clearing the controller and products makes paymentsDisabled true and hasProductDetails
        /// false before listeners hear FailedToRetrieve.
        /// </summary>
        public void OnInitializedFailed(InitializationFailureReason error)
        {
            Log.WarningFormat("PAYMENT: Init store failed {0}", error);
            _storeController = null;
            _products.Clear();
            HandleBroadcastStatusUpdate(ProductStatusUpdate.FailedToRetrieve);
        }

        /// <summary>
        /// Starts receipt validation and returns Pending at once, so the store keeps the purchase
        /// unfinished; only when validation yields true is it confirmed and reported as a success,
        /// otherwise it is reported as a validation failure and stays unconfirmed.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            OnTransactionShouldFinish(e.transaction)
            .QueueOnMainThread((result) =>
            {
                if (result)
                {
                    _storeController.ConfirmPendingPurchase(GetProductWithId(e.transaction.productId));
                    OnTransactionSucceded(e.transaction.productId);
                }
                else
                {
                    OnTransactionFailed(e.transaction.productId,TransactionErrorCode.ValidationError, string.Empty);
                }

            });

            return PurchaseProcessingResult.Pending;

        }

        /// <summary>
        /// Maps store failure reasons to a result: user cancellation reports Cancelled; pending,
        /// unavailable product and declined payment map to PaymentNotAllowed; unavailable
        /// purchasing to ProductNotAvailable; invalid signature to ValidationError; anything else
        /// to Unknown; all except cancellation report Failed.
        /// </summary>
        public void OnPurchaseFailed(PurchaseFailedEventArgs e)
        {
            switch (e.reason)
            {
                case PurchaseFailureReason.UserCancelled:
                    OnTransactionCancelled(e.purchasedProduct.productId, e.message);
                    break;
                case PurchaseFailureReason.ExistingPurchasePending:
                case PurchaseFailureReason.ProductUnavailable:
                case PurchaseFailureReason.PaymentDeclined:
                    OnTransactionFailed(e.purchasedProduct.productId, TransactionErrorCode.PaymentNotAllowed, e.message);
                    break;
                case PurchaseFailureReason.PurchasingUnavailable:
                    OnTransactionFailed(e.purchasedProduct.productId, TransactionErrorCode.ProductNotAvailable, e.message);
                    break;
                case PurchaseFailureReason.SignatureInvalid:
                    OnTransactionFailed(e.purchasedProduct.productId, TransactionErrorCode.ValidationError, e.message);
                    break;
                case PurchaseFailureReason.Unknown:
                default:
                    OnTransactionFailed(e.purchasedProduct.productId, TransactionErrorCode.Unknown, e.message);
                    break;
            }
        }

        /// <summary>
        /// Forwards native store log messages to the game log at a matching level: errors and
        /// exceptions as errors, warnings as warnings, everything else as info.
        /// </summary>
        public void OnLogNativeMessage(LogType type, string message)
        {
            switch (type)
            {
                case LogType.Error:
                case LogType.Exception:
                    Log.Error("NATIVE: " + message);
                    break;
                case LogType.Warning:
                    Log.Warning("NATIVE: " + message);
                    break;
                default:
                    Log.Info("NATIVE: " + message);
                    break;
            }
        }

        /// <summary>
        /// A deferred purchase is reported straight away with the Deferred result, without
        /// validation.
        /// </summary>
        public void OnPurchaseDeferred(string productId)
        {
            TransactionComplete(PaymentService.PurchaseResult.Deferred, productId);
        }

        #region helper methods

        /// <summary>
        /// Rebuilds the product map and id array from the bundles, keeping only USD-priced ones; a
        /// later bundle with a repeated product id replaces the earlier one in the map, while the
        /// id array keeps each id once in first-seen order.
        /// </summary>
        private void InitProductInfo(List<ShopBundle> bundles)
        {
            _productInfoMap.Clear();
            List<string> productIdList = new List<string>();
            int count = bundles.Count;
            for (int i = 0, max = count; i < max; i++)
            {
                ShopBundle bundle = bundles[i];
                // Ignore non usd priced bundles
                if (bundle.priceType == ShopBundle.PriceType.USDollar)
                {
                    _productInfoMap[bundle.productId] = bundle;
                    if (!productIdList.Contains(bundle.productId))
                    {
                        productIdList.Add(bundle.productId);
                    }
                }
            }
            _productIdsArray = productIdList.ToArray();
        }

        /// <summary>
        /// Formats a product price as currency in the culture mapped from its currency code;
        /// without a mapping it filters the store's price text down to characters listed in
        /// supportedCharacterAsset plus spaces.
        /// </summary>
        private string CreateFormattedPrice(Alsanor.Services.InAppPurchase.Product product)
        {
            string formattedPriceString = string.Empty;
            string cultureString = string.Empty;
            if (product.currencyCode != null && LocalizationConstant.cultureNameForCurrency.TryGetValue(product.currencyCode, out cultureString))
            {
                CultureInfo culture = CultureInfo.CreateSpecificCulture(cultureString);
                formattedPriceString = product.priceAmount.ToString("C", culture);
            }
            else
            {
                string supportedChars = supportedCharacterAsset.text;
                // For example, if the asset held only digits and a dot, a price text of "Rs 99.00"
                // would become " 99.00", since the letters are dropped and the space is kept.
                foreach (char c in product.priceText)
                {
                    if (supportedChars.Contains(c.ToString()) || c == ' ')
                    {
                        formattedPriceString += c;
                    }
                }
            }
            return formattedPriceString;
        }

        /// <summary>
        /// Validates a store transaction with the backend and returns a promise fulfilled with true
        /// only for a Success result; Failure, Error, any other result and an error callback all
        /// yield false.
        /// </summary>
        private Promises.Promise<bool> OnTransactionShouldFinish(Transaction transaction)
        {
            Log.Info("PAYMENT : PURCHASE STORE SUCCCESS " + transaction.productId);
            TrackPaymentFunnel("pre_validation", transaction.productId, transaction.transactionId);

            // When the store UI was up and the game is in the background, the background signal is
            // dispatched before the mode is switched back to Unity, because the check reads the
            // Native mode that the switch replaces.
            if (ShouldDispatchGotToBackground())
            {
                _lifeCyleService.goToBackgroundSignal.Dispatch();
            }
            HandleSetLifeCycleServiceMode(LifeCycleService.Mode.Unity);

            Log.Info("PAYMENT : STARTING PURCHASE VALIDATION " + transaction.productId);
            // The tracking dictionary starts from the transaction's own tracking data and gains
            // payment tracking values and product fields for the validation request.
            Dictionary<string, object> trackingDict = GetTrackingData(transaction.trackingData);
            AddProductTrackingData(trackingDict, transaction);
            var deferedObject = new Promises.Deferred<bool>();

            PaymentValidation.ValidateGooglePlayReceiptAsync(transaction.receiptInBase64, transaction.signature, trackingDict).QueueOnMainThread(
            (obj) => 
            {
                // Starts as true and is cleared by every case other than Success, so unknown
                // results also keep the purchase unconfirmed.
                bool x = true;
                var result = (PaymentValidationResult)obj;
                switch (result)
                {
                    case PaymentValidationResult.Success:
                        Log.Info("PAYMENT : PURCHASE VALIDATION SUCCCESS " + transaction.productId);
                        TrackPaymentFunnel("product_server_validation_true", transaction.productId, transaction.transactionId);
                        break;
                    case PaymentValidationResult.Failure:
                        Log.Info("PAYMENT : PURCHASE VALIDATION FAILURE " + transaction.productId);
                        TrackPaymentFunnel("product_server_validation_false", transaction.productId, transaction.transactionId);
                        x= false;
                        break;
                    case PaymentValidationResult.Error:
                        Log.Info("PAYMENT : PURCHASE VALIDATION ERROR (1) " + transaction.productId);
                        x = false;
                        break;
                    default:
                        Log.WarningFormat("PAYMENT : PURCHASE VALIDATION FOR PRODUCT {0} FINISHED WITH {1} -> KEEPING PURCHASE PENDING",transaction.productId,result);
                        x = false;
                        break;
                }
                deferedObject.Fulfill(x);
            },
            (error) => 
            {
                Log.Info("PAYMENT : PURCHASE VALIDATION ERROR (2) " + transaction.productId);
                deferedObject.Fulfill(false);
            });
            return deferedObject.promise;
        }

        /// <summary>
        /// True only when a life cycle service exists, is in Native mode and Background state, and
        /// has a background signal to dispatch.
        /// </summary>
        private bool ShouldDispatchGotToBackground()
        {
            return _lifeCyleService != null
                    && _lifeCyleService.mode == LifeCycleService.Mode.Native
                    && _lifeCyleService.state == LifeCycleService.State.Background
                    && _lifeCyleService.goToBackgroundSignal != null;
        }

        /// <summary>
        /// Adds the tracking service's payment data into the given dictionary, or into a new one
        /// when null, converting each value to a string and overwriting keys already present.
        /// </summary>
        private Dictionary<string, object> GetTrackingData(Dictionary<string, object> trackingDict)
        {
            if (trackingDict == null)
            {
                trackingDict = new Dictionary<string, object>();
            }

            if (_trackingService != null)
            {
                var payMentTrackingDataDict = _trackingService.GetPaymentTrackingData();
                foreach (KeyValuePair<string, object> pair in payMentTrackingDataDict)
                {
                    trackingDict[pair.Key] = pair.Value.ToString();
                }
            }

            return trackingDict;
        }

        /// <summary>
        /// Adds the item category, a quantity and the bundle's USD price, all as strings, to the
        /// validation tracking data.
        /// </summary>
        private void AddProductTrackingData(Dictionary<string, object> trackingDict, Transaction transaction)
        {
            trackingDict["item"] = GetTrackingItemName(transaction);
            trackingDict["quantity"] = GetAmount(transaction.productId).ToString();
            trackingDict["price_usd"] = GetPriceUSDollars(transaction.productId).ToString();
        }

        /// <summary>
        /// Sends one payment funnel step with the product id as step data and the transaction id as
        /// order id when given.
        /// </summary>
        private void TrackPaymentFunnel(string step, string productId, string transactionId = null)
        {
            var paymentTrackingData = _trackingService.GetPaymentTrackingData();
            _trackingService.TrackPaymentFunnel(
                paymentTrackingData,
                new TrackingCall
                {
                    paymentFunnelData = new TrackingCall.PaymentFunnelData
                    {
                        step = step,
                        stepData = productId,
                        orderId = transactionId
                    }
                }
            );
        }

        /// <summary>
        /// Picks a category by the first substring found in the product id, checked in the order
        /// gems, starter_pack, sale, daily_bucks, e.g. an id containing both gems and sale is
        /// tracked as gems; ids matching none are unknown.
        /// </summary>
        private string GetTrackingItemName(Transaction transaction)
        {
            string itemName = "unknown";
            if (transaction.productId.Contains("gems"))
            {
                itemName = "gems";
            }
            else if (transaction.productId.Contains("starter_pack"))
            {
                itemName = "starter_pack";
            }
            else if (transaction.productId.Contains("sale"))
            {
                itemName = "sale";
            }
            else if (transaction.productId.Contains("daily_bucks"))
            {
                itemName = "daily_bucks";
            }
            return itemName;
        }

        /// <summary>
        /// Returns a quantity of 1 for every product id.
        /// </summary>
        private int GetAmount(string productId)
        {
            int amount = 1;
            return amount;
        }

        /// <summary>
        /// Returns the USD price of the registered bundle for the id, or 0 when the id is not in
        /// the product map.
        /// </summary>
        private float GetPriceUSDollars(string productId)
        {
            float priceUSDollars = 0;
            ShopBundle bundle;
            _productInfoMap.TryGetValue(productId, out bundle);
            if (bundle != null)
            {
                priceUSDollars = bundle.price;
            }
            return priceUSDollars;
        }

        /// <summary>
        /// Records the payment amount with the tracking service before the success result is
        /// broadcast.
        /// </summary>
        private void OnTransactionSucceded(string productId)
        {
            HandleUpdateTrackingService(productId);
            TransactionComplete(PaymentService.PurchaseResult.Success, productId);
        }

        private void OnTransactionFailed(string productId, TransactionErrorCode errorCode, string message)
        {
            Log.Warning(string.Format("PAYMENT : PURCHASE FAILED {0} {1} ({2})", productId, message, errorCode));
            TransactionComplete(PaymentService.PurchaseResult.Failed, productId);
        }

        private void OnTransactionCancelled(string productId, string message)
        {
            Log.Info(string.Format("PAYMENT : PURCHASE CANCELLED {0} {1}", productId, message));
            TrackPaymentFunnel("product_cancelled", productId);
            TransactionComplete(PaymentService.PurchaseResult.Cancelled, productId);
        }

        /// <summary>
        /// Shared end of every purchase outcome: it logs, tracks a funnel step, restores Unity mode
        /// and dispatches the result with the product id.
        /// </summary>
        private void TransactionComplete(PaymentService.PurchaseResult result, string productId)
        {
            Log.Info(string.Format("PAYMENT : TRANSACTION COMPLETE PRODUCT_ID = {0}, RESULT = {1}", productId, result));
            TrackPaymentFunnel("product_bought", productId);
            HandleSetLifeCycleServiceMode(LifeCycleService.Mode.Unity); // restore mode
            HandleBroadcastPurchaseResult(result, productId);
        }

        #region broadcast handlers

        private void HandleUpdateTrackingService(string productIdentifier)
        {
            if (_trackingService != null)
            {
                _trackingService.AddPayment(GetPriceUSDollars(productIdentifier));
            }
        }

        private void HandleBroadcastStatusUpdate(ProductStatusUpdate status)
        {
            if (paymentServiceStatusChangedSignal != null)
            {
                paymentServiceStatusChangedSignal.Dispatch(status);
            }
        }

        /// <summary>
        /// Switches the life cycle mode between Native while the store is in control and Unity
        /// after the outcome; does nothing without a life cycle service.
        /// </summary>
        private void HandleSetLifeCycleServiceMode(LifeCycleService.Mode mode)
        {
            if (_lifeCyleService != null)
            {
                _lifeCyleService.mode = mode;
            }
        }

        private void HandleBroadcastPurchaseResult(PurchaseResult result, string productId)
        {
            if (purchaseFinishedSignal != null)
            {
                purchaseFinishedSignal.Dispatch(result, productId);
            }
        }

        #endregion

        /// <summary>
        /// Returns null when there is no controller or product list, or when no product has the id,
        /// so callers must handle null.
        /// </summary>
        private Alsanor.Services.InAppPurchase.Product GetProductWithId(string productId)
        {
            if (_storeController == null || _storeController.Products == null)
            {
                return null;
            }

            return _storeController.Products.Find(p => p.productId == productId);
        }

        /// <summary>
        /// Returns the SHA-256 hash of the string's UTF-8 bytes as 64 uppercase hexadecimal
        /// characters.
        /// </summary>
        private string GetHashString(string inputString)
        {
            StringBuilder sb = new StringBuilder();
            System.Security.Cryptography.HashAlgorithm algorithm = System.Security.Cryptography.SHA256.Create();
            byte[] hash = algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
            foreach (byte b in hash)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        #endregion


        /// <summary>
        /// Plain holder for a product id, quantity and USD price.
        /// </summary>
        public class ProductInfo
        {
            public string id { get; set; }
            public int amount { get; set; }
            public float priceUSDollars { get; set; }
        }
    }
}
