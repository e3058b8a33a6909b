// Stand-in for the MoPub SDK: interstitial ads answered on the next frame through MoPubManager; no ad is available.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Raises the SDK's events from its own hidden script, one frame after the call that caused them, as the native
/// side's messages arrive.
/// </summary>
public class MoPubManager : MonoBehaviour
{
	public static event Action<string> onInterstitialLoadedEvent;
	public static event Action<string> onInterstitialFailedEvent;
	public static event Action<string> onInterstitialDismissedEvent;
	public static event Action<string> onInterstitialClickedEvent;

	static MoPubManager _instance;
	static readonly Queue<Action> _pending = new Queue<Action>();

	internal static void Failed(string errorMessage)
	{
		Post(() => Raise(onInterstitialFailedEvent, errorMessage));
	}

	static void Raise(Action<string> handlers, string value)
	{
		if (handlers != null)
		{
			handlers(value);
		}
	}

	static void Post(Action action)
	{
		if (_instance == null)
		{
			var go = new GameObject("MoPubManager");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<MoPubManager>();
		}
		_pending.Enqueue(action);
	}

	void Update()
	{
		for (int n = _pending.Count; n > 0; n--)
		{
			_pending.Dequeue()();
		}
	}
}

/// <summary>
/// The SDK's calls: there is no ad network here, so every request fails and nothing is shown.
/// </summary>
public class MoPub
{
	public static void loadPluginsForAdUnits(string[] adUnitIds)
	{
	}

	public static void requestInterstitialAd(string adUnitId, string keywords)
	{
		MoPubManager.Failed("No ad available");
	}

	public static void showInterstitialAd(string adUnitId)
	{
		Debug.LogWarning("MoPub: no interstitial loaded for " + adUnitId);
	}
}
