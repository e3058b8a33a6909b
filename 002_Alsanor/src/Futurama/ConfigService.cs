/*
 * Loads a fixed list of config documents into the `configs` dictionary and refreshes them from the
 * server, both at start and when the app resumes. `Start` picks a public key for the build
 * environment and initialises the SBS config service with two AB-test requirement validators. It
 * then reads the cached configs, retrying once after clearing the cache, and starts a fetch.
 * `FetchConfigs` uses `state` to avoid overlapping requests. It accepts a server payload only if
 * every listed id is present, and on success rereads the configs and sets `NewDataAvailable`.
 */
using System;
using System.Collections.Generic;
using Promises;
using UnityEngine;
using Alsanor.CoreServices.Unity3D.Alsanor.Services.ConfigService.ABTesting;
using Alsanor.Foundation.Json;
using Alsanor.Lambda.Control.Monad;
using Alsanor.Services;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class ConfigService : MonoBehaviour, IConfigService, IAsyncService
	{
		public bool fetchConfigFromServer;

		private Alsanor.Services.ConfigService.SbsConfigService _sbsConfigService;

		private Alsanor.Services.ConfigService.ABTesting.ISbsABTesting _abTesting;

		/// <summary>
		/// `ReadConfigs` must load every id listed here, and the fetch validator requires each one
		/// in the server payload, so adding an id makes both stricter. After a successful read,
		/// only "general" is read directly for `forceUpdate` and `configVersion`.
		/// </summary>
		private IList<string> CONFIG_IDS = new List<string>
		{
			"general",
			"settings",
			"settings_view",
			"settings_adaptive_difficulty",
			"settings_smart_refill",
			"settings_release_dates",
			"settings_progressive",
			"settings_ab_tests",
			"settings_twitcher",
			"settings_adspin",
			"settings_diamond_wheel",
			"settings_epilogue_art_gallery",
			"settings_deeplinks",
			"settings_buyer_tutorials",
			"worlds",
			"ui",
			"pricing",
			"tutorials",
			"game_boosts",
			"twitcher",
			"cdn",
			"events",
			"offers",
			"collections",
			"ships",
			"shop",
			"announcement",
			"credits"
		};

		/// <summary>
		/// Every successful `ReadConfigs` sets this to true; nothing in this class clears it.
		/// </summary>
		public bool updatePending
		{
			get;
			set;
		}

		public IDictionary<string, JSONNode> configs
		{
			get;
			private set;
		}

		/// <summary>
		/// Null until `Start` has initialised AB testing.
		/// </summary>
		public string abTestTrackingData
		{
			get
			{
				if (this._abTesting != null)
				{
					return this._abTesting.trackingData;
				}
				return null;
			}
		}

		public bool enforceUpdate
		{
			get;
			private set;
		}

		public int configVersion
		{
			get;
			private set;
		}

		public ServiceState state
		{
			get;
			set;
		}

		/// <summary>
		/// Returns an empty string rather than null before AB testing is initialised.
		/// </summary>
		public string abTestGroups
		{
			get
			{
				return (this._abTesting == null) ? string.Empty : this._abTesting.abTestGroups;
			}
		}

		/// <summary>
		/// Setting `Idle` here, before `Start`, lets the first `FetchConfigs` call pass its
		/// `WaitingForServer` guard.
		/// </summary>
		private void Awake()
		{
			this.state = ServiceState.Idle;
		}

		private void Start()
		{
			// This empty dictionary keeps the `TryGetValue` below valid even if both reads fail,
			// because `ReadConfigs` replaces `configs` only on success.
			this.configs = new Dictionary<string, JSONNode>();
			string publicKey = string.Empty;
			BuildEnvironmentTypeId type = BuildEnvironmentService.type;
			// There is no default branch: any other environment type keeps the value assigned just
			// above. Unknown and CI share one key.
			switch (type)
			{
			case BuildEnvironmentTypeId.Unknown:
			case BuildEnvironmentTypeId.CI:
				publicKey = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAxsvhciZWCbN4WCT0nIWctUR7cuzW3EIeAkFrLusnMKY65fiYwzu7M4HHB6e8BRNQP9Kyp7+NNmfNPO+jCwhLrCm6RIVfP+ImxXGjRrDoiiN0RRnlLKYUIjLksN9xfzuJDXDpuEQRc8/ItKqIUeJRc24gG/f4NITlKnAGDXtmZtHBXtJiTHAnGL8Bc5LW2WzAZils4v/WGXIaP6VdN0UJm4lgZr4a2MQosqdsBjL0Yh3bebt84S7DBh0NkswSWglrZBwWjs4XfHFk+8heXTOheV2/ohHJw5OABkZPVC4pTqhPjSVmTpBXPkMPX7whneun80aZwN9vdJyuh0kW1laJCwIDAQAB";
				break;
			case BuildEnvironmentTypeId.Staging:
				publicKey = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAvRiXxqtJk65MzejOvr+xw9D3AOMoHvAx0MV0jZJQHVJqI8V5tXJUrWDE2HG6NPqpcPt+Gct+VUWbRyb9okwjHrd0F8PVITW7C+q5WO41Kye7epb42AW+IA6ERlpZye5AUQCSR0/WbgoQXYeuzrRGn4pQGaXGECAGtCAlEPA5jowqBT7pbhl3AYkTqRiKrB83XfOF+7DIln87cuCdiW4z64U+u6SGtDvL8wzcRzEbNcym8IAgX/FOx/BqtFxuJLP1iOFVRBWzAeDPWbKS5SVZVXimgT9IXI5IU8Hb0Uqc6b9fdRtKT/Fav1FC3W+IkYixweGgVRC29cdYZFORET3p9wIDAQAB";
				break;
			case BuildEnvironmentTypeId.Production:
				publicKey = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAx9QVHcN+a335SkWjSIe6NKuoOVIU1mfCheyw907ZVy7Y6dl9GouyQ5D22sraCoGRhxMlhKhcW527+a3OWEQ1bfq8iw8PKkGIYxLxU0eFNroaiu8y/u3xoa/E5y4Oqvij+hzRFMKKPwuqVg+vpJMiYzgWJEIIPztjtlZQfoXmyBecsxIUB+fWwPusBIjExL6apYanjk7UgfHlfTZ1cHaZC1yYnVfnuu5f8ywDn459cwgFFW7lj+qcI4JKkGxjO3Flu9EwXFQGeqSbIqKP75V1tBlw0JGC0M+/00jb9cAzaOvirioyWiWV1Y3urjInbU1dcTx6KdRVlLuoZCC7AGaNKQIDAQAB";
				break;
			}
			this._sbsConfigService = SBS.GetConfigService();
			Dictionary<string, ABTestRequirementValidator> validators = new Dictionary<string, ABTestRequirementValidator>();
			// A requirement passes when `AppVersion.Compare` of the fixed "1.12.0" against the
			// requirement's value is zero or positive. The same check is registered under both key
			// spellings, so either form is accepted.
			validators.Add("min_client_version", (ABTestRequirement r) => AppVersion.Compare("1.12.0", r.Value.AsString()) >= 0);
			validators.Add("minClientVersion", (ABTestRequirement r) => AppVersion.Compare("1.12.0", r.Value.AsString()) >= 0);
			this._abTesting = this._sbsConfigService.Init(publicKey, validators);
			// In safe mode the cache is cleared before the first read.
			if (LoadingHandler.safeMode)
			{
				this._sbsConfigService.ClearConfigsCache();
			}
			Log.Info("CONFIG : READING CONFIGS FROM FILE");
			// On failure the cache is cleared and the ids are read again. The second result is not
			// checked, and Start then reads "general" only if it was loaded.
			if (!this.ReadConfigs())
			{
				Log.Warning("CONFIG : LOCAL DATA CORRUPTED -> SWITCHING TO BUNDLED VERSION", string.Empty);
				this._sbsConfigService.ClearConfigsCache();
				this.ReadConfigs();
			}
			JSONNode general;
			// If both reads failed, `configs` is still empty and `configVersion` keeps its
			// previous value.
			if (this.configs.TryGetValue("general", out general))
			{
				this.configVersion = general.GetInt("configVersion", 0);
			}
			// This returns at once unless `fetchConfigFromServer` is set.
			this.FetchConfigs();
		}

		private void OnApplicationPause(bool paused)
		{
			if (!paused)
			{
				// Forcing `Idle` on resume lets a new fetch start even if an earlier request never
				// called back.
				this.state = ServiceState.Idle;
				this.FetchConfigs();
			}
		}

		/// <summary>
		/// Builds into a local dictionary and swaps it in only when every id loaded, so a failure
		/// leaves the previous configs in place. A null config stops the loop at once. An exception
		/// marks the read as failed but the loop goes on to the next id. For example, a null
		/// "worlds" stops the loop, leaves `configs` unchanged and returns false.
		/// </summary>
		private bool ReadConfigs()
		{
			bool result = true;
			Dictionary<string, JSONNode> loaded = new Dictionary<string, JSONNode>();
			foreach (string configId in this.CONFIG_IDS)
			{
				Timer.Mark("ConfigService.ReadConfigs " + configId);
				try
				{
					JSONNode config = this._sbsConfigService.GetConfig(configId);
					if (config != null)
					{
						loaded[configId] = config;
					}
					else
					{
						Log.Error("CONFIG : CONFIG NOT FOUND <" + configId + ">", string.Empty);
						result = false;
						break;
					}
				}
				catch (Exception ex)
				{
					Log.Error(ex.ToString(), ex.ToString());
					Log.Error("CONFIG : CONFIG NOT FOUND <" + configId + ">\n", ex.ToString());
					result = false;
				}
				Timer.MarkEnd();
			}
			if (result)
			{
				this.configs = loaded;
				this.updatePending = true;
				// "general" is in `CONFIG_IDS`, so it must be present whenever `result` is still
				// true.
				JSONNode general = this.configs["general"];
				this.enforceUpdate = general.GetBoolean("forceUpdate", false);
				this.configVersion = general.GetInt("configVersion", 0);
				Log.Info("CONFIG : SUCESSFULLY READ CONFIG VERSION  = " + this.configVersion);
			}
			else
			{
				Log.Error("CONFIG : COULD NOT READ CONFIG", string.Empty);
			}
			// This log line is written on both success and failure.
			Log.InfoFormat("CONFIG : CONFIG READ ABTESTS = >{0}<", new object[]
			{
				this.abTestTrackingData
			});
			return result;
		}

		/// <summary>
		/// Reads straight from the SBS service rather than from `configs`, so the two can differ
		/// after a fetch until `ReadConfigs` runs.
		/// </summary>
		public JSONNode GetConfig(string name)
		{
			return this._sbsConfigService.GetConfig(name);
		}

		public void FetchConfigs()
		{
			// Skips the fetch before `Start` has created the service, while a request is in
			// flight, or when server fetching is turned off.
			if (this._sbsConfigService == null || this.state == ServiceState.WaitingForServer || !this.fetchConfigFromServer)
			{
				return;
			}
			this.state = ServiceState.WaitingForServer;
			Log.Info("CONFIG : CHECKING FOR NEW CONFIG ...");
			// The validator accepts a payload only if it has a "config" object that contains every
			// id in `CONFIG_IDS`; the first missing id returns false.
			this._sbsConfigService.FetchAsync(delegate(JSONNode data)
			{
				if (!data.HasKey("config"))
				{
					return false;
				}
				JSONNode config = data["config"];
				IEnumerator<string> enumerator = this.CONFIG_IDS.GetEnumerator();
				while (enumerator.MoveNext())
				{
					string configId = enumerator.Current;
					if (!config.HasKey(configId))
					{
						return false;
					}
				}
				return true;
			}).QueueOnMainThread(delegate(Alsanor.Services.ConfigService.SbsConfigLoader.FetchResult result)
			{
				// Resetting `Idle` first lets later fetches run whatever the result. After a
				// successful reread it becomes `NewDataAvailable`.
				this.state = ServiceState.Idle;
				switch (result)
				{
				case Alsanor.Services.ConfigService.SbsConfigLoader.FetchResult.Success:
					if (this.ReadConfigs())
					{
						Log.Info("CONFIG : FETCHED NEW CONFIG VERSION = " + this.configVersion);
						Log.Info("CONFIG : ABTESTING GROUPS = " + this._abTesting.abTestGroups);
						this.state = ServiceState.NewDataAvailable;
					}
					else
					{
						// If the fetched data can't be read, the cache is cleared and `state`
						// stays `Idle`.
						this._sbsConfigService.ClearConfigsCache();
						Log.Info("CONFIG : FAILED TO READ IN SERVER CONFIG");
					}
					break;
				case Alsanor.Services.ConfigService.SbsConfigLoader.FetchResult.NotModified:
					Log.Info("CONFIG : CONFIG NOT MODIFIED");
					break;
				case Alsanor.Services.ConfigService.SbsConfigLoader.FetchResult.Rejected:
					Log.Error("CONFIG : SERVER CONFIG INVALID -> REJECTED", string.Empty);
					break;
				case Alsanor.Services.ConfigService.SbsConfigLoader.FetchResult.Failed:
					Log.Info("CONFIG : FAILED TO FETCH CONFIG [1]");
					break;
				}
			}, delegate(Exception error)
			{
				// The error path also returns to `Idle`, so a failed request does not block later
				// fetches.
				this.state = ServiceState.Idle;
				Log.Info("CONFIG : SBS CONFIG SERVICE FETCH ALL EXCEPTION = " + error.Message);
				Log.Info("CONFIG : FAILED TO FETCH CONFIG [2]");
			}, null);
		}
	}
}
