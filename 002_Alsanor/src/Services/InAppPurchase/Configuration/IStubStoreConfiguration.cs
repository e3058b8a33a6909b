/*
 * Stub store setup that supplies a given product list and can be chained.
 */
using System.Collections.Generic;

namespace Alsanor.Services.InAppPurchase.Configuration
{
	public interface IStubStoreConfiguration : IStoreConfiguration
	{
		IStubStoreConfiguration SetProducts(List<Product> products);
	}

}
