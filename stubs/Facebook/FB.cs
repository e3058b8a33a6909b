// Stand-in for the Facebook SDK: a sign-in service that is not logged in (Login answers cancelled, Graph calls an error) unless a test logged a test user in.
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		DELETE
	}

	public interface IResult
	{
		/// <summary>
		/// Null when the call succeeded or was cancelled.
		/// </summary>
		string Error { get; }

		string RawResult { get; }

		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
	}

	internal sealed class Result : IGraphResult, ILoginResult, IAppRequestResult
	{
		internal Result(string rawResult, string error)
		{
			RawResult = rawResult;
			Error = error;
			ResultDictionary = Json.Deserialize(rawResult) as IDictionary<string, object>;
		}

		public string Error { get; private set; }

		public string RawResult { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }
	}

	public class AccessToken
	{
		internal AccessToken(string userId)
		{
			UserId = userId;
			TokenString = Guid.NewGuid().ToString("N");
		}

		/// <summary>
		/// The logged-in user's token; null while nobody is logged in.
		/// </summary>
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }
	}

	public static class FacebookSettings
	{
		/// <summary>
		/// No settings asset is read here, so there is no app id.
		/// </summary>
		public static string AppId
		{
			get { return string.Empty; }
		}
	}

	/// <summary>
	/// The SDK's calls. Answers come at once. Without a logged-in user, login is cancelled and Graph calls and app
	/// requests fail; with the test user, login succeeds, Graph calls get what the test's graph function answers
	/// (an error where it gives null) and app requests are cancelled (no dialog here).
	/// </summary>
	public class FB
	{
		static Func<string, HttpMethod, string> _graph;

		protected FB()
		{
		}

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static string AppId
		{
			get { return FacebookSettings.AppId; }
		}

		/// <summary>
		/// For tests only: logs userId in, as if it had signed in on the device. graph answers the Graph calls
		/// (query, method) with raw JSON, or null for an error.
		/// </summary>
		public static void LogInTestUser(string userId, Func<string, HttpMethod, string> graph = null)
		{
			AccessToken.CurrentAccessToken = new AccessToken(userId);
			_graph = graph;
		}

		public static void Init(InitDelegate onInitComplete)
		{
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		/// <summary>
		/// Sends nothing: there is no app event service here.
		/// </summary>
		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			AccessToken token = AccessToken.CurrentAccessToken;
			string raw = token == null
				? Json.Serialize(new Dictionary<string, object> { { "cancelled", true } })
				: Json.Serialize(new Dictionary<string, object> { { "user_id", token.UserId }, { "access_token", token.TokenString } });
			Answer(callback, new Result(raw, null));
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			_graph = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			string raw = IsLoggedIn && _graph != null ? _graph(query, method) : null;
			Answer(callback, raw != null ? new Result(raw, null) : new Result(null, IsLoggedIn ? "Graph API not available: " + query : "Not logged in"));
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Answer(callback, IsLoggedIn
				? new Result(Json.Serialize(new Dictionary<string, object> { { "cancelled", true } }), null)
				: new Result(null, "Not logged in"));
		}

		static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			if (callback != null)
			{
				callback(result);
			}
		}
	}
}

namespace Facebook
{
	public interface IFacebook
	{
	}

	public interface IFacebookResult
	{
	}

	public class IOSFacebook : UnityEngine.MonoBehaviour, IFacebook
	{
	}

	public enum IfNotExist
	{
		AddNew
	}

	public class FBComponentFactory
	{
		/// <summary>
		/// The component on the SDK's own game object, added if it is not there yet.
		/// </summary>
		public static T GetComponent<T>(IfNotExist ifNotExist) where T : UnityEngine.MonoBehaviour
		{
			UnityEngine.GameObject go = UnityEngine.GameObject.Find("UnityFacebookSDKPlugin") ?? new UnityEngine.GameObject("UnityFacebookSDKPlugin");
			T component = go.GetComponent<T>();
			return component != null ? component : go.AddComponent<T>();
		}
	}
}

/// <summary>
/// The older SDK's global FB. It is found before the FB of a using of Facebook.Unity, so it carries that one's
/// calls (through inheritance) as well.
/// </summary>
public sealed class FB : Facebook.Unity.FB
{
	public abstract class CompiledFacebookLoader : UnityEngine.MonoBehaviour
	{
		protected abstract Facebook.IFacebook fb { get; }
	}
}
