// Stand-in for the MoPub SDK: interstitial ads answered on the next frame through MoPubManager; no ad is available unless a test offered one.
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

	internal static void Loaded(string adUnitId)
	{
		Post(() => Raise(onInterstitialLoadedEvent, adUnitId));
	}

	internal static void Failed(string errorMessage)
	{
		Post(() => Raise(onInterstitialFailedEvent, errorMessage));
	}

	internal static void Dismissed(string adUnitId)
	{
		Post(() => Raise(onInterstitialDismissedEvent, adUnitId));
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
/// The SDK's calls. A request loads an ad only for an ad unit a test offered one for; showing a loaded ad plays it
/// to its end (dismissed).
/// </summary>
public class MoPub
{
	static readonly HashSet<string> _offered = new HashSet<string>();
	static readonly HashSet<string> _loaded = new HashSet<string>();

	/// <summary>
	/// For tests only: the next request for that ad unit loads an ad.
	/// </summary>
	public static void OfferTestAd(string adUnitId)
	{
		_offered.Add(adUnitId);
	}

	/// <summary>
	/// Nothing to load: there are no ad network plug-ins here.
	/// </summary>
	public static void loadPluginsForAdUnits(string[] adUnitIds)
	{
	}

	public static void requestInterstitialAd(string adUnitId, string keywords)
	{
		if (_offered.Remove(adUnitId))
		{
			_loaded.Add(adUnitId);
			MoPubManager.Loaded(adUnitId);
		}
		else
		{
			MoPubManager.Failed("No ad available");
		}
	}

	public static void showInterstitialAd(string adUnitId)
	{
		if (_loaded.Remove(adUnitId))
		{
			MoPubManager.Dismissed(adUnitId);
		}
		else
		{
			Debug.LogWarning("MoPub: no interstitial loaded for " + adUnitId);
		}
	}
}
