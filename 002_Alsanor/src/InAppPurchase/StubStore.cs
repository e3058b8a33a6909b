/*
 * Fake store with no real backend. Initialization builds one product per given id and reports them
 * loaded immediately, and every purchase succeeds at once. After setQueryState or initialize, the
 * query state is Success.
 */
using Promises;
using UnityEngine;

namespace Alsanor.Services.InAppPurchase
{
    public class StubStore : AbstractStore
    {
        public StubStore(string gameObjectName) : base (gameObjectName) {
            Debug.Log ("StubStore - created");
        }

        protected override void initialize (StoreInitData data)
        {
            Debug.Log("StubStore - initialized");
            // Prices follow the index, so the first id gets priceAmount 0 and "$0", and the third
            // id gets 2 and "$2".
            _products = new Product[data.productIds.Length];
            for (var i = 0; i < data.productIds.Length; ++i)
            {
                var id = data.productIds[i];
                _products[i] = new Product{
                    productId = id,
                    title = "Title" + id,
                    description = "Description" + id,
                    priceAmount = i * 1.0f,
                    priceText = "$" + i
                };
            }
                
            _queryState = ProductQueryState.Success;
            //dispatch that products are available
            _productsLoadedEvent(_products, _queryState);
        }

        protected override void makePurchase(string productId)
        {
            Debug.Log("StubStore - makePurchase");
            // There is no purchase UI or delay; success is reported inside the purchase call
            // itself.
            OnTransactionSucceeded(productId);
        }

        protected override int getInternalQueryState()
        {
            Debug.Log("StubStore - getInternalQueryState");
            
            return 0;
        }
        
        protected override void setQueryState(int internalQueryState)
        {
            Debug.Log("StubStore - setQueryState");
            
            // The internal value passed in is ignored, and the state is forced to Success.
            _queryState = ProductQueryState.Success;
        }
        
        protected override Product getProductForId(string productId)
        {
            Debug.Log("StubStore - getProductForId");

            // Unlike initialize, the titles and descriptions here include a space, and every
            // product costs 1.0 with the text "$1", whatever its id.
            return new Product{
                productId = productId,
                title = "Title " + productId,
                description = "Description " + productId,
                priceAmount = 1.0f,
                priceText = "$1"
            };
        }

    }
}
