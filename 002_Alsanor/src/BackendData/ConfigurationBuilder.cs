using System.Collections.Generic;
using Alsanor.Services.InAppPurchase.Configuration;
using UnityEngine;

namespace BackendData
{
	/// <summary>
	/// Collects what AlsanorPurchasing.Initialize sets the store up with: the product ids, all
	/// consumable, and the Google Play settings. Configure hands out only IGooglePlayConfiguration;
	/// any other store configuration fails with an InvalidCastException.
	/// </summary>
	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		public List<string> productIds { get; private set; }
		public string publicKey { get; private set; }

		public ConfigurationBuilder()
		{
			productIds = new List<string>();
		}

		public ConfigurationBuilder AddConsumableProducts(string[] ids)
		{
			productIds.AddRange(ids);
			return this;
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)(IStoreConfiguration)this;
		}

		public IGooglePlayConfiguration SetPublicKey(string key)
		{
			publicKey = key;
			return this;
		}

		/// <summary>
		/// The Google Play store here has no logging switches, so the two below only say so.
		/// </summary>
		public IGooglePlayConfiguration EnableVeboseLogging()
		{
			Debug.LogWarning("PURCHASING : verbose store logging is not available");
			return this;
		}

		public IGooglePlayConfiguration EnableRelayLoggingToUnity()
		{
			Debug.LogWarning("PURCHASING : relaying store logs to Unity is not available");
			return this;
		}
	}
}
