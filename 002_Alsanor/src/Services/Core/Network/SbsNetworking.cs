using System;
using System.IO;
using System.Net;
using System.Text;
using Alsanor.Services.Core.Exceptions;

namespace Alsanor.Services.Core.Network
{
	/// <summary>
	/// Sends requests to the backend at BaseUrl over HTTP; an address that gives no answer fails as
	/// unreachable.
	/// </summary>
	public class SbsNetworking : ISbsNetworking
	{
		/// <summary>
		/// Environment setting that gives the backend address.
		/// </summary>
		public const string BASE_URL_SETTING = "SBS_BASE_URL";
		/// <summary>
		/// Request headers naming the caller and carrying the signature of a signed request.
		/// </summary>
		public const string USER_ID_HEADER = "X-Sbs-User-Id";
		public const string SIGNATURE_HEADER = "X-Sbs-Signature";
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
			string path = sbsRequest.Query == null ? sbsRequest.Path : sbsRequest.Path + "?" + sbsRequest.Query;
			SbsResponse cached = sbsRequest.Method == HttpMethod.GET && UseRequestCache ? RequestCache.Get(path) : null;
			string eTag = sbsRequest.Method == HttpMethod.GET
				? (cached != null ? cached.ETag : null)
				: (sbsRequest.ETag ?? _core.ETags.GetEtagForPath(sbsRequest.Path));
			if (sbsRequest.UseSignature)
			{
				_core.SigningHandler.Sign(sbsRequest, _core.Credentials);
			}

			SbsResponse response;
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + path);
				request.Method = sbsRequest.Method.ToString();
				if (eTag != null)
				{
					request.Headers[sbsRequest.Method == HttpMethod.GET ? "If-None-Match" : "If-Match"] = eTag;
				}
				if (_core.Credentials.user_id != null)
				{
					request.Headers[USER_ID_HEADER] = _core.Credentials.user_id;
				}
				if (sbsRequest.Signature != null)
				{
					request.Headers[SIGNATURE_HEADER] = sbsRequest.Signature;
				}
				if (sbsRequest.Body != null)
				{
					byte[] body = Encoding.UTF8.GetBytes(sbsRequest.Body);
					request.ContentType = "application/json";
					using (Stream stream = request.GetRequestStream())
					{
						stream.Write(body, 0, body.Length);
					}
				}
				response = Read(request);
			}
			catch (WebException e)
			{
				throw new SbsNetworkingRequestFailedException("SBS backend at " + BaseUrl + " is not available: " + e.Message);
			}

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
		/// Status, entity tag and body of the answer; an error status is an answer too.
		/// </summary>
		private static SbsResponse Read(HttpWebRequest request)
		{
			HttpWebResponse answer;
			try
			{
				answer = (HttpWebResponse)request.GetResponse();
			}
			catch (WebException e) when (e.Response != null)
			{
				answer = (HttpWebResponse)e.Response;
			}
			using (answer)
			using (StreamReader reader = new StreamReader(answer.GetResponseStream(), Encoding.UTF8))
			{
				return new SbsResponse { StatusCode = (int)answer.StatusCode, ETag = answer.Headers["ETag"], Body = reader.ReadToEnd() };
			}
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
