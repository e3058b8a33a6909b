/*
 * MonoBehaviour that receives native store messages and forwards each one, unchanged, to the
 * assigned GooglePlayStore, which must be set before the first message arrives.
 */
using UnityEngine;

namespace Alsanor.Services.InAppPurchase
{
    public class GooglePlayStoreBehaviour : MonoBehaviour
    {
        public GooglePlayStore store;
        
        private void Awake()
        {
            // Kept alive across scene loads, so the object is still present after the scene
            // changes.
            DontDestroyOnLoad(transform.gameObject);
        }

        public void ProductsLoaded(string productsIds)
        {
            store.ProductsLoaded(productsIds);
        }

        public void PaymentSucceeded(string purchaseJson)
        {
            store.PaymentSucceeded(purchaseJson);
        }

        public void TransactionSucceeded(string productId)
        {
            store.TransactionSucceeded(productId);
        }

        public void TransactionCancelled(string productId)
        {
            store.TransactionCancelled(productId);
        }

        public void TransactionFailed(string productIdAndErrorCode)
        {
            store.TransactionFailed(productIdAndErrorCode);
        }
    }
}
