/*
 * Serves configs by id, reading the stored payload through SbsConfigLoader only on first use and
 * holding its "config" object in _configs until Init, ClearConfigsCache or a successful fetch
 * resets it. On that first read, the payload's A/B tests are narrowed to those whose requirements
 * pass the registered validators. Those tests are then handed with the configs to SbsABGroups. An
 * id missing from the payload, or having no payload at all, falls back to the bundled resource.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.CoreServices.Unity3D.Alsanor.Services.ConfigService.ABTesting;
using Alsanor.Foundation.Json;
using Alsanor.Services.ConfigService.ABTesting;
using Alsanor.Services.Core;

namespace Alsanor.Services.ConfigService
{
	/// <summary>
	/// Configs by id: from the last fetched payload, patched for the player's A/B groups, else the
	/// copy bundled under Resources/Configuration. The payload is not signature-checked.
	/// </summary>
	public class SbsConfigService : ISbsABTesting
	{
		private readonly SbsConfigLoader _loader;
		private readonly SbsABGroups _abGroups;
		private Dictionary<string, ABTestRequirementValidator> _validators = new Dictionary<string, ABTestRequirementValidator>();
		private JSONNode _configs;

		public SbsConfigService(SbsCore core)
		{
			_loader = new SbsConfigLoader(core);
			_abGroups = new SbsABGroups(core.Credentials.device_id);
		}

		/// <summary>
		/// The same groups are comma-joined here and concatenated with no separator below, so
		/// groups "a" and "b" give "a,b" and "ab".
		/// </summary>
		public string trackingData
		{
			get { return _abGroups.abGroups == null ? string.Empty : string.Join(",", _abGroups.abGroups); }
		}

		public string abTestGroups
		{
			get { return _abGroups.abGroups == null ? string.Empty : string.Concat(_abGroups.abGroups); }
		}

		/// <summary>
		/// An A/B test applies only if every one of its requirements has a validator that accepts it.
		/// </summary>
		public ISbsABTesting Init(string publicKey, Dictionary<string, ABTestRequirementValidator> validators)
		{
			_validators = validators;
			_configs = null;
			return this;
		}

		public JSONNode GetConfig(string id)
		{
			JSONNode configs = LoadConfigs();
			if (configs != null && configs.HasKey(id))
			{
				return configs[id];
			}
			// Also reached when a payload exists but has no entry for id; a missing resource
			// yields null.
			TextAsset bundled = Resources.Load<TextAsset>("Configuration/" + id);
			return bundled == null ? null : JSON.Deserialize(bundled.text);
		}

		public void ClearConfigsCache()
		{
			_loader.ClearCache();
			_configs = null;
		}

		public Promises.Promise<SbsConfigLoader.FetchResult> FetchAsync(Func<JSONNode, bool> validator)
		{
			return Promises.Promise.WithAction(() =>
			{
				SbsConfigLoader.FetchResult result = _loader.Fetch(validator);
				if (result == SbsConfigLoader.FetchResult.Success)
				{
					// Only Success drops the in-memory copy, so the next GetConfig rereads storage
					// and reapplies the A/B tests; NotModified, Rejected and Failed keep it.
					_configs = null;
				}
				return result;
			});
		}

		private JSONNode LoadConfigs()
		{
			if (_configs == null)
			{
				JSONNode payload = _loader.LoadCached();
				if (payload == null || !payload.HasKey("config"))
				{
					// Nothing is kept in _configs here, so every GetConfig retries the read until
					// a usable payload is stored.
					return null;
				}
				_configs = payload["config"];
				if (payload.HasKey("abtests"))
				{
					_abGroups.loadGroupsAndPatchConfig(ApplicableTests(payload["abtests"].AsCollection()), _configs);
				}
			}
			return _configs;
		}

		private JSONArray ApplicableTests(JSONArray abTests)
		{
			JSONArray applicable = JSON.Factory.CreateArray();
			foreach (JSONNode abTest in abTests)
			{
				// A test without a "requirements" key always applies.
				bool applies = true;
				if (abTest.HasKey("requirements"))
				{
					foreach (KeyValuePair<string, JSONNode> requirement in abTest["requirements"].AsDictionary())
					{
						ABTestRequirementValidator validator;
						// The right side runs for every requirement, even after one has failed. A
						// requirement with no registered validator counts as failed, e.g.
						// requirements level and country with only a level validator exclude the
						// test.
						applies &= _validators.TryGetValue(requirement.Key, out validator)
							&& validator(new ABTestRequirement(requirement.Key, requirement.Value));
					}
				}
				if (applies)
				{
					applicable.Add(abTest);
				}
			}
			return applicable;
		}
	}
}
