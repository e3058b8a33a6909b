using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Network;

namespace Alsanor.Services.KeyValueStore
{
	/// <summary>
	/// Key-value buckets on the backend, one per user, at "/bucket/userId". A write is based on an
	/// entity tag; when the server holds a newer version it refuses (412) and sends that version,
	/// the merge handler joins both and the merged data is written on top of it.
	/// </summary>
	public class SbsKeyValueStore : ISbsKeyValueStore
	{
		private const int MAX_WRITE_ATTEMPTS = 3;

		private readonly SbsCore _core;

		public SbsKeyValueStore(SbsCore core)
		{
			_core = core;
		}

		/// <summary>
		/// The bucket of userId, or of the current user when userId is null; null when it is empty.
		/// </summary>
		public ISbsData ReadFromBucket(string bucketName, string userId, int timeoutSeconds)
		{
			return Read(bucketName, userId).Data;
		}

		public Promises.Promise<SbsReadResult> ReadFromBucketAsync(string bucketName, string userId, int timeoutSeconds)
		{
			return Promises.Promise.WithAction(() => Read(bucketName, userId));
		}

		public bool WriteJsonToBucket(string bucketName, string jsonData, int formatVersion, SbsMergeHandler mergeHandler)
		{
			return Write(bucketName, jsonData, formatVersion, mergeHandler, null).Success;
		}

		public Promises.Promise<bool> WriteJsonToBucketAsync(string bucketName, string jsonData, int formatVersion, SbsMergeHandler mergeHandler)
		{
			return Promises.Promise.WithAction(() => WriteJsonToBucket(bucketName, jsonData, formatVersion, mergeHandler));
		}

		/// <summary>
		/// Writes on top of eTag (or of the stored tag when null). MergedSbsData is set only when a
		/// merge happened, ETag is the new version.
		/// </summary>
		public Promises.Promise<SbsWriteResult> WriteJsonToBucketAsync(string bucketName, string jsonData, int formatVersion, SbsMergeHandler mergeHandler, string eTag)
		{
			return Promises.Promise.WithAction(() => Write(bucketName, jsonData, formatVersion, mergeHandler, eTag));
		}

		/// <summary>
		/// The buckets of the users linked to these Facebook ids; ids without a user are left out.
		/// </summary>
		public Promises.Promise<List<SbsKeyValueStoreFbData>> ReadFromBucketWithFacebookIdsAsync(string bucketName, List<string> facebookIds)
		{
			return Promises.Promise.WithAction(() =>
			{
				SbsRequest request = new SbsRequest
				{
					Method = HttpMethod.GET,
					Path = "/" + bucketName,
					Query = "facebook_ids=" + Uri.EscapeDataString(string.Join(",", facebookIds.ToArray()))
				};
				SbsResponse response = Send(request);
				List<SbsKeyValueStoreFbData> result = new List<SbsKeyValueStoreFbData>();
				foreach (JSONNode entry in JSON.Deserialize(response.Body).AsCollection())
				{
					JSONNode data = entry["data"];
					result.Add(new SbsKeyValueStoreFbData
					{
						fb_id = entry.GetString("fb_id", null),
						data = new SbsKeyValueStoreData { Data = data.GetString("data", null), FormatVersion = data.GetInt("format_version", 0) }
					});
				}
				return result;
			});
		}

		private SbsReadResult Read(string bucketName, string userId)
		{
			SbsRequest request = new SbsRequest { Method = HttpMethod.GET, Path = PathOf(bucketName, userId) };
			SbsResponse response = _core.Networking.SendRequest(request);
			if (response.StatusCode == 404)
			{
				return new SbsReadResult();
			}
			Check(response, request);
			return new SbsReadResult { Data = ParseData(response.Body), ETag = response.ETag };
		}

		private SbsWriteResult Write(string bucketName, string jsonData, int formatVersion, SbsMergeHandler mergeHandler, string eTag)
		{
			string path = PathOf(bucketName, null);
			ISbsData myData = new SbsRichData(jsonData, formatVersion);
			ISbsData mergedData = null;
			for (int attempt = 0; attempt < MAX_WRITE_ATTEMPTS; attempt++)
			{
				SbsRequest request = new SbsRequest
				{
					Method = HttpMethod.PUT,
					Path = path,
					ETag = eTag,
					UseSignature = true,
					Body = JSON.Serialize(new Dictionary<string, object> { { "data", myData.Data }, { "format_version", myData.FormatVersion } })
				};
				SbsResponse response = _core.Networking.SendRequest(request);
				if (response.StatusCode == 200 || response.StatusCode == 204)
				{
					PersistEtag(path, response);
					return new SbsWriteResult { Success = true, MergedSbsData = mergedData, ETag = response.ETag };
				}
				if (response.StatusCode != 412)
				{
					break;
				}
				myData = mergedData = mergeHandler(myData, ParseData(response.Body));
				eTag = response.ETag;
			}
			return new SbsWriteResult { Success = false };
		}

		private void PersistEtag(string path, SbsResponse response)
		{
			SbsNetworking networking = _core.Networking as SbsNetworking;
			if (networking != null)
			{
				networking.PersistEtag(path, response);
			}
		}

		private SbsResponse Send(SbsRequest request)
		{
			SbsResponse response = _core.Networking.SendRequest(request);
			Check(response, request);
			return response;
		}

		private static void Check(SbsResponse response, SbsRequest request)
		{
			if (response.StatusCode != 200)
			{
				throw new Exception("SbsKeyValueStore - " + request.Method + " " + request.Path + " answered " + response.StatusCode);
			}
		}

		private static ISbsData ParseData(string body)
		{
			JSONNode node = JSON.Deserialize(body);
			return new SbsRichData(node.GetString("data", null), node.GetInt("format_version", 0));
		}

		private string PathOf(string bucketName, string userId)
		{
			return string.Format("/{0}/{1}", bucketName, userId ?? _core.Credentials.user_id);
		}
	}
}
