/*
 * Callback that receives the loaded product array together with its query state.
 */
namespace Alsanor.Services.InAppPurchase
{
	public delegate void ProductsLoadedEventHandler(Alsanor.Services.InAppPurchase.Product[] products, ProductQueryState state);

}
