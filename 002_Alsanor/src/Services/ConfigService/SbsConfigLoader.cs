using System;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Exceptions;
using Alsanor.Services.Core.Network;

namespace Alsanor.Services.ConfigService
{
	/// <summary>
	/// Fetches the whole config payload, {"config": {id: config}, "abtests": [...]}, and keeps the
	/// last accepted one in signed storage.
	/// </summary>
	public class SbsConfigLoader
	{
		public enum FetchResult
		{
			Success,
			NotModified,
			Rejected,
			Failed
		}

		public const string CONFIG_PATH = "/config";
		public const string CACHE_NAME = "Alsanor.Services.Configs.json";

		private readonly SbsCore _core;

		public SbsConfigLoader(SbsCore core)
		{
			_core = core;
		}

		/// <summary>
		/// A payload the validator refuses is Rejected and not kept.
		/// </summary>
		public FetchResult Fetch(Func<JSONNode, bool> validator)
		{
			SbsResponse response;
			try
			{
				response = _core.Networking.SendRequest(new SbsRequest { Method = HttpMethod.GET, Path = CONFIG_PATH });
			}
			catch (SbsNetworkingRequestFailedException)
			{
				return FetchResult.Failed;
			}
			if (response.StatusCode != 200)
			{
				return FetchResult.Failed;
			}
			if (response.ETag != null && response.ETag == _core.ETags.GetEtagForPath(CONFIG_PATH) && _core.SignedStorage.Exists(CACHE_NAME))
			{
				return FetchResult.NotModified;
			}
			if (!validator(JSON.Deserialize(response.Body)))
			{
				return FetchResult.Rejected;
			}
			_core.SignedStorage.Save(CACHE_NAME, response.Body, 1);
			_core.ETags.SetEtagForPath(CONFIG_PATH, response.ETag);
			_core.ETags.Save();
			return FetchResult.Success;
		}

		/// <summary>
		/// Null when nothing was fetched yet.
		/// </summary>
		public JSONNode LoadCached()
		{
			SbsRichData data = _core.SignedStorage.Load(CACHE_NAME);
			return data == null ? null : JSON.Deserialize(data.Data);
		}

		public void ClearCache()
		{
			_core.SignedStorage.Delete(CACHE_NAME);
			_core.ETags.RemoveEtag(CONFIG_PATH);
			_core.ETags.Save();
		}
	}
}
