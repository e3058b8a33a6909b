using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core.Network;

namespace Alsanor.Services.ErrorAnalytics
{
	/// <summary>
	/// Session and breadcrumb reporting to the backend's error collector. Breadcrumbs are kept in
	/// memory, the oldest dropped beyond the configured count, and sent with the start notice.
	/// </summary>
	public static class ErrorAnalytics
	{
		private static readonly Queue<string> _breadcrumbs = new Queue<string>();
		private static string _gameId;
		private static int _maxBreadcrumbs;
		private static bool _verbose;
		private static string _deviceId;
		private static string _userId;

		public static void Init(string gameId, int maxBreadcrumbs, bool verbose)
		{
			_gameId = gameId;
			_maxBreadcrumbs = maxBreadcrumbs;
			_verbose = verbose;
		}

		public static void AddBreadcrumb(string breadcrumb)
		{
			lock (_breadcrumbs)
			{
				_breadcrumbs.Enqueue(breadcrumb);
				while (_breadcrumbs.Count > _maxBreadcrumbs)
				{
					_breadcrumbs.Dequeue();
				}
			}
		}

		public static void UpdateSbsInfo(string deviceId, string userId)
		{
			_deviceId = deviceId;
			_userId = userId;
		}

		/// <summary>
		/// Reports a session start; does nothing before SBS.Init, and a failed send is only logged.
		/// </summary>
		public static void NotifyStart()
		{
			if (SBS.Networking == null)
			{
				return;
			}
			string[] breadcrumbs;
			lock (_breadcrumbs)
			{
				breadcrumbs = _breadcrumbs.ToArray();
			}
			try
			{
				SBS.Networking.SendRequest(new SbsRequest
				{
					Method = HttpMethod.POST,
					Path = "/errors/start",
					Body = JSON.Serialize(new Dictionary<string, object>
					{
						{ "game_id", _gameId }, { "device_id", _deviceId }, { "user_id", _userId }, { "breadcrumbs", breadcrumbs }
					})
				});
			}
			catch (Exception exception)
			{
				if (_verbose)
				{
					Utilities.Log.Warning("ErrorAnalytics - start not reported: " + exception.Message);
				}
			}
		}
	}
}
