// Stand-in for Unity: scripts — messages called by name (private ones too), coroutines, and Invoke by method name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Awake has been called.</summary>
		internal bool awoken;
		/// <summary>Start has been called.</summary>
		internal bool started;
		/// <summary>OnEnable was the last of OnEnable/OnDisable called: the script takes part in the frame.</summary>
		internal bool live;

		internal void SetLive(bool value)
		{
			if (live == value) return;
			live = value;
			if (value)
			{
				Messages.Send(this, "OnEnable");
				return;
			}
			Messages.Send(this, "OnDisable");
			if (!go.activeInHierarchy) PlayerLoop.StopCoroutines(this, null);
		}

		/// <summary>Leaves the scene: OnDisable, OnDestroy (if it had awoken), its coroutines and invokes dropped.</summary>
		internal void Leave()
		{
			SetLive(false);
			if (awoken) Messages.Send(this, "OnDestroy");
			PlayerLoop.StopCoroutines(this, null);
			PlayerLoop.invokes.RemoveAll(i => i.owner == (object)this);
		}

		/// <summary>Runs the routine up to its first yield now, then on the frame loop; null (with an error logged) on an inactive object.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (destroyed || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			PlayerLoop.coroutines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>Starts the coroutine returned by the method of that name (any accessibility, no parameters).</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Messages.Find(GetType(), methodName, 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + GetType().Name + ": no such method.");
				return null;
			}
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this) routine.Stop();
		}

		public void StopCoroutine(IEnumerator routine) => PlayerLoop.StopCoroutines(this, routine);

		public void StopAllCoroutines() => PlayerLoop.StopCoroutines(this, null);

		/// <summary>Calls the method of that name (any accessibility, no parameters) after time seconds of game time.</summary>
		public void Invoke(string methodName, float time)
		{
			var m = Messages.Find(GetType(), methodName, 0);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = m, at = Time.time + time });
		}

		/// <summary>Drops this script's pending invokes of the method of that name.</summary>
		public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(i => i.owner == (object)this && i.method.Name == methodName);
	}

	/// <summary>Finds and calls Unity messages by name on scripts, as the engine does, whatever their accessibility.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>The most derived method of that name and parameter count declared below MonoBehaviour, or null.</summary>
		internal static MethodInfo Find(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			if (cache.TryGetValue(key, out var found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition) { found = m; break; }
			return cache[key] = found;
		}

		internal static bool Has(MonoBehaviour mb, string name) => Find(mb.GetType(), name, 0) != null;

		/// <summary>Calls the message if the script has it; an exception is logged and the frame goes on, as in the engine.</summary>
		internal static void Send(MonoBehaviour mb, string name, params object[] args) => Call(mb, Find(mb.GetType(), name, args.Length), args);

		internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			if (m == null) return;
			try
			{
				if (m.Invoke(mb, args.Length == 0 ? null : args) is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}
	}
}
