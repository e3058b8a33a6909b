/*
 * Plain data structs for an Apple store product listing and a purchase transaction, which pairs a
 * product id with its receipt in Base64.
 */
using Newtonsoft.Json;
using Alsanor.Foundation.Json;
using UnityEngine;

namespace Alsanor.Services.InAppPurchase
{
    public struct AppleProduct
    {
        public string productId;
        public string title;
        public string description;
        public float priceAmount;
        public string currencyCode;
        public string priceText;

    }

    public struct AppleTransaction
    {
        public string transactionId;
        public string productId;
        public string receiptInBase64;
    }

}
