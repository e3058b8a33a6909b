using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Promises
{
	/// <summary>
	/// Runs actions handed over from any thread on the main thread, all those waiting at the start of
	/// a frame in that frame's Update. Init puts the one dispatcher into the scene; until then
	/// actions wait.
	/// </summary>
	public class MainThreadDispatcher : MonoBehaviour
	{
		private static readonly Queue<Action> _queue = new Queue<Action>();
		private static MainThreadDispatcher _instance;

		public static void Init()
		{
			if (_instance != null)
			{
				return;
			}
			_instance = new GameObject("MainThreadDispatcher").AddComponent<MainThreadDispatcher>();
			DontDestroyOnLoad(_instance.gameObject);
		}

		public static void Dispatch(Action action)
		{
			lock (_queue)
			{
				_queue.Enqueue(action);
			}
		}

		/// <summary>
		/// An action that throws is reported and the others still run.
		/// </summary>
		void Update()
		{
			Action[] actions;
			lock (_queue)
			{
				actions = _queue.ToArray();
				_queue.Clear();
			}
			foreach (Action action in actions)
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
				}
			}
		}
	}
}
