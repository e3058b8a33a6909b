namespace Alsanor.Services.InAppPurchase
{
    /// <summary>
    /// Successfull purchase information.
    /// </summary>
    public class Transaction
    {
        /// <summary>
        /// Store in which transaction was made
        /// </summary>
        public StoreId storeId;
        /// <summary>
        /// Unique identifier for this in-app transaction
        /// </summary>
        public string transactionId;
        /// <summary>
        /// Identifies the in-app purchase or subscription that was purchased.
        /// </summary>
        public string productId;
        /// <summary>
        /// Represents an encrypted hash of the receipt data that was sent by the app store to the device.
        /// The receipt data is serialized as JSON.
        /// </summary>
        public string receiptInBase64;
        /// <summary>
        /// Android store only
        /// Used for transaction validation
        /// </summary>
        public string signature;
        /// <summary>
        /// Extra values sent along with the receipt validation; null when the store adds none.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> trackingData;
    }
}
