// Stand-in for Unity: the frame loop the host drives (PlayerLoop.RunFrame), Time, and the coroutine scheduler with what coroutines yield.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the engine. <see cref="RunFrame"/> runs one frame in Unity's order: Time advances; native messages; Start on
	/// scripts that have not started; Update; due Invokes; coroutines waiting on null, WaitForSeconds, a Coroutine or an
	/// AsyncOperation; LateUpdate; coroutines waiting on WaitForEndOfFrame; then the objects passed to Destroy go.
	/// Only live scripts (enabled, on an active object) take part.
	/// </summary>
	public static class PlayerLoop
	{
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		/// <summary>Messages a native side sent (UnitySendMessage), delivered at the start of the next frame.</summary>
		internal static readonly List<Action> nativeMessages = new List<Action>();

		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal MethodInfo method;
			internal float at;
		}

		/// <summary>Runs one frame of deltaTime seconds.</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			FlushDestroyed();
			foreach (var send in nativeMessages.ToList())
				if (nativeMessages.Remove(send)) send();
			foreach (var mb in Live().Where(m => !m.started).ToList())
				if (mb.live && !mb.started) { mb.started = true; Messages.Send(mb, "Start"); }
			Each("FixedUpdate");
			Each("Update");
			foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
				if (invokes.Remove(inv) && !inv.owner.destroyed) Messages.Call(inv.owner, inv.method, Array.Empty<object>());
			foreach (var c in coroutines.ToList())
				if (c.lastStep != Time.frameCount && c.Ready(false)) c.Step();
			Each("LateUpdate");
			foreach (var c in coroutines.ToList())
				if (c.Ready(true)) c.Step();
			FlushDestroyed();
		}

		/// <summary>Sends OnApplicationPause(paused) to every script that has awoken, as when the app goes to or comes from the background.</summary>
		public static void SetApplicationPaused(bool paused)
		{
			foreach (var mb in Scripts().Where(m => m.awoken).ToList()) Messages.Send(mb, "OnApplicationPause", paused);
		}

		internal static IEnumerable<MonoBehaviour> Scripts() => GameObject.all.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());

		static IEnumerable<MonoBehaviour> Live() => Scripts().Where(m => m.live);

		static void Each(string message)
		{
			foreach (var mb in Live().Where(m => m.started && Messages.Has(m, message)).ToList())
				if (mb.live) Messages.Send(mb, message);
		}

		static void FlushDestroyed()
		{
			while (toDestroy.Count > 0)
			{
				var batch = toDestroy.ToList();
				toDestroy.Clear();
				foreach (var o in batch) Object.DestroyImmediate(o);
			}
		}

		/// <summary>Stops the owner's coroutines: all of them, or those started from that routine.</summary>
		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (var c in coroutines.Where(c => c.owner == (object)owner && (routine == null || c.routine == routine)).ToList()) c.Stop();
		}
	}

	/// <summary>Game time, advanced by PlayerLoop.RunFrame.</summary>
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();

		/// <summary>Seconds the last frame took.</summary>
		public static float deltaTime { get; internal set; }

		/// <summary>Seconds of game time since the start: the sum of all frames' deltaTime.</summary>
		public static float time { get; internal set; }

		/// <summary>Real seconds since the program started.</summary>
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

		internal static int frameCount;
	}

	public class YieldInstruction { }

	/// <summary>Yielded from a coroutine: it goes on once time has advanced by that many seconds.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Yielded from a coroutine: it goes on at the end of the frame, after LateUpdate.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>Yielded from a coroutine: it goes on once isDone. Scene and asset loads here finish at once.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; } = true;
	}

	/// <summary>A yield that waits while keepWaiting is true; it is run as a nested routine, one check a frame.</summary>
	public abstract class CustomYieldInstruction : YieldInstruction, IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current => null;

		public bool MoveNext() => keepWaiting;

		public void Reset() { }
	}

	/// <summary>A running coroutine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		readonly List<Coroutine> waiters = new List<Coroutine>();
		object waitingOn;
		float resumeAt;
		bool finished;
		internal int lastStep = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}

		/// <summary>Whether what it waits on is over; the end-of-frame pass only wakes WaitForEndOfFrame waits.</summary>
		internal bool Ready(bool endOfFrame)
		{
			if (finished) return false;
			if (waitingOn is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (waitingOn is WaitForSeconds) return Time.time >= resumeAt;
			if (waitingOn is Coroutine c) return c.finished;
			if (waitingOn is AsyncOperation op) return op.isDone;
			return true;
		}

		/// <summary>Runs the routine to its next yield; a yielded IEnumerator runs nested, in place.</summary>
		internal void Step()
		{
			lastStep = Time.frameCount;
			while (!finished)
			{
				var top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				var yielded = top.Current;
				if (yielded is IEnumerator nested) { stack.Push(nested); continue; }
				waitingOn = yielded;
				if (yielded is WaitForSeconds w) resumeAt = Time.time + w.seconds;
				if (yielded is Coroutine c && !c.finished) c.waiters.Add(this);
				return;
			}
		}

		/// <summary>Ends it; coroutines waiting on it go on at once.</summary>
		internal void Stop()
		{
			if (finished) return;
			finished = true;
			PlayerLoop.coroutines.Remove(this);
			foreach (var w in waiters.ToList())
				if (!w.finished && w.waitingOn == this) w.Step();
		}
	}
}
