// Stand-in for Unity: the social platform (no one is signed in here) and WWW downloads and posts (not available here).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>There is no social platform here: the local user is not signed in (and cannot sign in), has no id or name (""), and achievements are not reported.</summary>
	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.LogWarning("Social.ReportProgress: no social platform here; achievement " + achievementID + " not reported.");
			callback?.Invoke(false);
		}

		public static void ShowAchievementsUI() => Debug.LogWarning("Social.ShowAchievementsUI: no social platform here.");

		sealed class LocalUser : ILocalUser
		{
			public string id => string.Empty;
			public string userName => string.Empty;
			public bool authenticated => false;

			public void Authenticate(Action<bool> callback)
			{
				Debug.LogWarning("Social: no social platform here; the local user cannot sign in.");
				callback?.Invoke(false);
			}
		}
	}

	/// <summary>Downloads are not available here: the request finishes at once with no bytes, and says so.</summary>
	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		public WWW(string url)
		{
			Debug.LogWarning("WWW: downloads are not available here: " + url);
		}

		/// <summary>A post of the data to the address: not available here either.</summary>
		public WWW(string url, byte[] postData) : this(url) { }

		public override bool keepWaiting => false;

		public byte[] bytes => new byte[0];

		public string text => string.Empty;

		public string error => "no network here";

		public void Dispose() { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}
