using System;
using System.Collections.Generic;
using System.Text;
using Alsanor.Foundation.Json;
using Alsanor.Tracking.Parameters;
using UnityEngine;

namespace Alsanor.Tracking
{
	/// <summary>
	/// Settings of the tracking client: the collector address, the handler asked at each session
	/// start, the providers of the parameters added to every call and the SBS user id.
	/// </summary>
	public static class Tracking
	{
		public static string collectorUrl { get; private set; }

		public static bool debug { get; private set; }

		/// <summary>
		/// Asked at each session start with the session counts.
		/// </summary>
		public static Func<ISessionTrackerData, bool> onSessionStart;

		public static string sbsUserId;

		private static readonly List<IParameterProvider> _parameterProviders = new List<IParameterProvider>();

		public static void Init(string collectorUrl, bool debug)
		{
			Tracking.collectorUrl = collectorUrl;
			Tracking.debug = debug;
		}

		public static void AddParameterProvider(IParameterProvider provider)
		{
			lock (_parameterProviders)
			{
				_parameterProviders.Add(provider);
			}
		}

		/// <summary>
		/// Posts one call to the collector: its id and data, the SBS user id and the parameters of
		/// every provider. The post is done when the returned request is; its error is set when the
		/// collector did not take it.
		/// </summary>
		public static WWW Send(string callId, Dictionary<string, object> data)
		{
			var call = new Dictionary<string, object>(data);
			call["call"] = callId;
			call["sbs_id"] = sbsUserId;
			lock (_parameterProviders)
			{
				foreach (var provider in _parameterProviders)
				{
					provider.AddParametersTo(call);
				}
			}
			return new WWW(collectorUrl, Encoding.UTF8.GetBytes(JSON.Serialize(call)));
		}
	}
}
