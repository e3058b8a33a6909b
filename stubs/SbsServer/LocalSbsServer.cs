// Stand-in for the SBS server: answers the client's HTTP requests on a loopback address (System.Net.HttpListener); users, key-value buckets with entity tags, Facebook links and identity passports are kept as JSON files in a folder, configs are served from the configs folder, payment receipts are always refused, error and tracking reports are dropped.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace SbsServer
{
	/// <summary>
	/// The backend: Start listens at a prefix such as http://127.0.0.1:5000/sbs/ and answers each
	/// request there with status, entity tag and body, until Stop.
	/// </summary>
	public static class LocalSbsServer
	{
		/// <summary>
		/// Folder of the server's data; setting SBS_SERVER_DIR, else "sbs-server" in the temp folder.
		/// </summary>
		public static string DataDirectory = Environment.GetEnvironmentVariable("SBS_SERVER_DIR") ?? Path.Combine(Path.GetTempPath(), "sbs-server");

		/// <summary>
		/// Folder whose &lt;name&gt;.json files are the configs; setting SBS_CONFIG_DIR, else
		/// ../../configs from the working directory.
		/// </summary>
		public static string ConfigDirectory = Environment.GetEnvironmentVariable("SBS_CONFIG_DIR") ?? Path.Combine("..", "..", "configs");

		/// <summary>
		/// Request header naming the caller's user id.
		/// </summary>
		public const string USER_ID_HEADER = "X-Sbs-User-Id";

		private static readonly object _lock = new object();
		private static HttpListener _listener;

		public static void Start(string prefix)
		{
			_listener = new HttpListener();
			_listener.Prefixes.Add(prefix);
			_listener.Start();
			HttpListener listener = _listener;
			int basePathLength = new Uri(prefix).AbsolutePath.TrimEnd('/').Length;
			new Thread(() => Serve(listener, basePathLength)) { IsBackground = true }.Start();
		}

		public static void Stop()
		{
			_listener.Close();
		}

		/// <summary>
		/// Answers one request at a time until the listener is closed; a request it cannot read gets
		/// 500. Entity tags go out quoted, as HTTP has them, and come back in If-Match or If-None-Match.
		/// </summary>
		private static void Serve(HttpListener listener, int basePathLength)
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				HttpListenerRequest request = context.Request;
				string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
				string eTag = request.Headers[request.HttpMethod == "GET" ? "If-None-Match" : "If-Match"];
				(int Status, string ETag, string Body) answer;
				try
				{
					answer = Handle(request.HttpMethod, request.RawUrl.Substring(basePathLength), request.Headers[USER_ID_HEADER], eTag == null ? null : eTag.Trim('"'), body);
				}
				catch (Exception e)
				{
					answer = (500, null, e.Message);
				}
				context.Response.StatusCode = answer.Status;
				if (answer.ETag != null)
				{
					context.Response.Headers["ETag"] = "\"" + answer.ETag + "\"";
				}
				byte[] bytes = Encoding.UTF8.GetBytes(answer.Body);
				context.Response.ContentType = "application/json";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		/// <summary>
		/// eTag is If-Match for writes and If-None-Match for reads; userId is the caller.
		/// </summary>
		private static (int Status, string ETag, string Body) Handle(string method, string pathAndQuery, string userId, string eTag, string body)
		{
			string[] parts = pathAndQuery.Split(new[] { '?' }, 2);
			string query = parts.Length > 1 ? parts[1] : string.Empty;
			string[] path = parts[0].Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
			lock (_lock)
			{
				switch (method + " " + path[0])
				{
					case "POST auth":
						return Authenticate(JsonNode.Parse(body));
					case "GET config":
						return Configs(eTag);
					case "POST payment":
						return (200, null, "{\"status\":\"invalid\"}");
					case "POST errors":
					case "POST tracking":
						return (204, null, string.Empty);
				}
				if (userId == null && method != "GET")
				{
					return (401, null, string.Empty);
				}
				if (method == "PUT" && path.Length == 3 && (path[0] == "social" || path[0] == "identity"))
				{
					return Link(path[0] + "/" + path[1], path[2], userId, path[0] == "identity", query.Contains("force=true"));
				}
				if (method == "GET" && path.Length == 1 && query.StartsWith("facebook_ids="))
				{
					return FriendBuckets(path[0], Uri.UnescapeDataString(query.Substring("facebook_ids=".Length)).Split(','));
				}
				if (path.Length == 2 && method == "GET")
				{
					JsonObject entry = Load(BucketFile(path[0], path[1]));
					return entry == null ? (404, null, string.Empty) : (200, (string)entry["etag"], Payload(entry));
				}
				if (path.Length == 2 && method == "PUT")
				{
					return WriteBucket(path[0], path[1], userId, eTag, JsonNode.Parse(body).AsObject());
				}
				return (404, null, string.Empty);
			}
		}

		/// <summary>
		/// A known user must give its password; a request without a user id creates a new user.
		/// </summary>
		private static (int, string, string) Authenticate(JsonNode request)
		{
			JsonObject users = Load("users.json") ?? new JsonObject();
			string userId = (string)request["user_id"];
			string password = (string)request["password"];
			if (userId != null && users[userId] != null && (string)users[userId]["password"] != password)
			{
				return (401, null, string.Empty);
			}
			userId = userId ?? "local-" + Guid.NewGuid().ToString("N").Substring(0, 12);
			users[userId] = new JsonObject { ["device_id"] = (string)request["device_id"], ["password"] = password };
			Save("users.json", users);
			return (200, null, new JsonObject { ["user_id"] = userId }.ToJsonString());
		}

		private static (int, string, string) Configs(string eTag)
		{
			JsonObject configs = new JsonObject();
			if (Directory.Exists(ConfigDirectory))
			{
				foreach (string file in Directory.GetFiles(ConfigDirectory, "*.json").OrderBy(f => f, StringComparer.Ordinal))
				{
					configs[Path.GetFileNameWithoutExtension(file)] = JsonNode.Parse(File.ReadAllText(file));
				}
			}
			string body = new JsonObject { ["config"] = configs }.ToJsonString();
			string tag = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(body))).Substring(0, 16);
			return tag == eTag ? (304, tag, string.Empty) : (200, tag, body);
		}

		/// <summary>
		/// Links an outside id (a Facebook id or an identity passport) to the caller. An id linked to
		/// another user is refused, naming that user, unless force moves it.
		/// </summary>
		private static (int, string, string) Link(string kind, string outsideId, string userId, bool identity, bool force)
		{
			JsonObject links = Load("links.json") ?? new JsonObject();
			string key = kind + "/" + outsideId;
			string owner = (string)links[key];
			if (owner != null && owner != userId && !force)
			{
				return identity
					? (409, null, new JsonObject { ["user_id"] = owner }.ToJsonString())
					: (412, null, new JsonObject { ["user_ids"] = new JsonArray(owner) }.ToJsonString());
			}
			links[key] = userId;
			Save("links.json", links);
			return (200, null, new JsonObject { ["user_id"] = userId }.ToJsonString());
		}

		private static (int, string, string) FriendBuckets(string bucket, string[] facebookIds)
		{
			JsonObject links = Load("links.json") ?? new JsonObject();
			JsonArray result = new JsonArray();
			foreach (string facebookId in facebookIds)
			{
				string owner = (string)links["social/facebook/" + facebookId];
				JsonObject entry = owner == null ? null : Load(BucketFile(bucket, owner));
				if (entry != null)
				{
					result.Add(new JsonObject { ["fb_id"] = facebookId, ["data"] = JsonNode.Parse(Payload(entry)) });
				}
			}
			return (200, null, result.ToJsonString());
		}

		/// <summary>
		/// Only the owner writes its bucket. A write must be based on the stored version: a missing
		/// or stale tag is refused with 412 and the stored version, so the client merges.
		/// </summary>
		private static (int, string, string) WriteBucket(string bucket, string owner, string userId, string eTag, JsonObject payload)
		{
			if (owner != userId)
			{
				return (403, null, string.Empty);
			}
			string file = BucketFile(bucket, owner);
			JsonObject stored = Load(file);
			if (stored != null && (string)stored["etag"] != eTag)
			{
				return (412, (string)stored["etag"], Payload(stored));
			}
			string newTag = Guid.NewGuid().ToString("N");
			Save(file, new JsonObject { ["etag"] = newTag, ["data"] = (string)payload["data"], ["format_version"] = (int)payload["format_version"] });
			return (200, newTag, string.Empty);
		}

		private static string Payload(JsonObject entry)
		{
			return new JsonObject { ["data"] = (string)entry["data"], ["format_version"] = (int)entry["format_version"] }.ToJsonString();
		}

		private static string BucketFile(string bucket, string owner)
		{
			return Path.Combine("kv", Uri.EscapeDataString(bucket), Uri.EscapeDataString(owner) + ".json");
		}

		private static JsonObject Load(string name)
		{
			string file = Path.Combine(DataDirectory, name);
			return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : null;
		}

		private static void Save(string name, JsonObject content)
		{
			string file = Path.Combine(DataDirectory, name);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, content.ToJsonString());
		}
	}
}
