using System;
using Alsanor.Services.Core.Exceptions;

namespace Alsanor.Services.Core.Network
{
	/// <summary>
	/// Sends requests to the backend at BaseUrl. Only an address on this machine is served, by the
	/// local SBS server; any other address fails as unreachable.
	/// </summary>
	public class SbsNetworking : ISbsNetworking
	{
		/// <summary>
		/// Environment setting that gives the backend address.
		/// </summary>
		public const string BASE_URL_SETTING = "SBS_BASE_URL";
		public const string DEFAULT_BASE_URL = "http://127.0.0.1/sbs";

		private readonly SbsCore _core;

		public SbsNetworking(SbsCore core)
		{
			_core = core;
			BaseUrl = Environment.GetEnvironmentVariable(BASE_URL_SETTING) ?? DEFAULT_BASE_URL;
			RequestCache = new SbsRequestCache();
			UseRequestCache = true;
		}

		public string BaseUrl { get; set; }
		public bool UseRequestCache { get; set; }
		public SbsRequestCache RequestCache { get; private set; }
		public DateTime LastResponseTimestamp { get; private set; }
		public DateTime LastResponseDeviceTimeUtc { get; private set; }
		public long LastResponseBootTime { get; private set; }

		public SbsResponse SendRequest(SbsRequest sbsRequest)
		{
			Uri baseUri;
			if (!Uri.TryCreate(BaseUrl, UriKind.Absolute, out baseUri) || !baseUri.IsLoopback)
			{
				throw new SbsNetworkingRequestFailedException("SBS backend at " + BaseUrl + " is not available: only an address on this machine is served");
			}
			string path = sbsRequest.Query == null ? sbsRequest.Path : sbsRequest.Path + "?" + sbsRequest.Query;
			SbsResponse cached = sbsRequest.Method == HttpMethod.GET && UseRequestCache ? RequestCache.Get(path) : null;
			string eTag = sbsRequest.Method == HttpMethod.GET
				? (cached != null ? cached.ETag : null)
				: (sbsRequest.ETag ?? _core.ETags.GetEtagForPath(sbsRequest.Path));
			if (sbsRequest.UseSignature)
			{
				_core.SigningHandler.Sign(sbsRequest, _core.Credentials);
			}

			var answer = global::SbsServer.LocalSbsServer.Handle(sbsRequest.Method.ToString(), path, _core.Credentials.user_id, eTag, sbsRequest.Body);
			SbsResponse response = new SbsResponse { StatusCode = answer.Status, ETag = answer.ETag, Body = answer.Body };

			LastResponseTimestamp = DateTime.UtcNow;
			LastResponseDeviceTimeUtc = DateTime.UtcNow;
			LastResponseBootTime = NativeHelpers.GetBootTime();

			if (cached != null && response.StatusCode == 304)
			{
				return cached;
			}
			if (sbsRequest.Method == HttpMethod.GET && response.StatusCode == 200 && response.ETag != null && UseRequestCache)
			{
				RequestCache.Put(path, response);
			}
			return response;
		}

		/// <summary>
		/// Remembers the response's entity tag for the path, so the next write there is based on it.
		/// </summary>
		public void PersistEtag(string path, SbsResponse response)
		{
			if (response.ETag == null)
			{
				return;
			}
			_core.ETags.SetEtagForPath(path, response.ETag);
			_core.ETags.Save();
		}
	}
}
