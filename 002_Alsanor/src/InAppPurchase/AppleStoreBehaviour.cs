/*
 * Unity component that receives the native store's string callbacks and forwards each one,
 * unchanged, to the same-named method of store. DontDestroyOnLoad keeps it alive across scene
 * changes, and store must be assigned before any callback arrives.
 */
using UnityEngine;

namespace Alsanor.Services.InAppPurchase
{
    public class AppleStoreBehaviour : MonoBehaviour
    {
        public AppleStore store;
        
        private void Awake()
        {
            DontDestroyOnLoad(transform.gameObject);
        }

        public void ProductsLoaded(string productsIds) {
            store.ProductsLoaded(productsIds);
        }

        public void TransactionSucceeded(string transactionId) {
            store.TransactionSucceeded(transactionId);
        }
        
        public void TransactionDeferred(string productId) {
            store.TransactionDeferred(productId);
        }
        
        public void TransactionCancelled(string productId) {
            store.TransactionCancelled(productId);
        }
        
        public void TransactionFailed(string productIdAndErrorCode) {
            store.TransactionFailed(productIdAndErrorCode);
        }
    }
}
