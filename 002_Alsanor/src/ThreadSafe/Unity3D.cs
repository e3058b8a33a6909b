using UnityEngine;
using Alsanor.ThreadSafe.Concurrent;

namespace Alsanor.ThreadSafe
{
	/// <summary>
	/// Copies of Unity values that only the main thread may read, taken by Init so that worker
	/// threads can use them. Init must first run on the main thread; later calls do nothing.
	/// </summary>
	public static class Unity3D
	{
		private static bool _initialized;

		public static class Paths
		{
			/// <summary>
			/// Application.persistentDataPath; null until Init has run.
			/// </summary>
			public static string PersistentDataPath { get; internal set; }
		}

		public static void Init()
		{
			if (_initialized)
			{
				return;
			}
			_initialized = true;
			Paths.PersistentDataPath = Application.persistentDataPath;
		}

		/// <summary>
		/// Puts a MainThreadComputationQueue into the scene, once, so work queued from other threads
		/// runs on the main thread each frame. MainThreadComputationQueue.Shared is set from its Start.
		/// </summary>
		public static void AttachMainThreadComputationQueue()
		{
			if (Object.FindObjectOfType<MainThreadComputationQueue>() != null)
			{
				return;
			}
			new GameObject("MainThreadComputationQueue").AddComponent<MainThreadComputationQueue>();
		}
	}
}
