using System;
using System.Collections.Generic;
using System.Diagnostics;
using Alsanor.Futurama;

namespace Alsanor.Utils
{
	/// <summary>
	/// Start-up timing. Mark opens a named section and MarkEnd closes the latest open one,
	/// reporting its duration and the time since Start to logHandler (Log.Debug unless replaced).
	/// </summary>
	public static class Timer
	{
		public static Action<string> logHandler = Log.Debug;

		private static readonly Stopwatch _clock = Stopwatch.StartNew();
		private static readonly Stack<KeyValuePair<string, long>> _marks = new Stack<KeyValuePair<string, long>>();

		/// <summary>
		/// Restarts the clock and drops all open sections.
		/// </summary>
		public static void Start()
		{
			lock (_marks)
			{
				_marks.Clear();
				_clock.Restart();
			}
		}

		public static void Mark(string name)
		{
			long now;
			lock (_marks)
			{
				now = _clock.ElapsedMilliseconds;
				_marks.Push(new KeyValuePair<string, long>(name, now));
			}
			Report(string.Format("TIMER : {0} STARTED AT {1} ms", name, now));
		}

		/// <summary>
		/// Without an open section it does nothing.
		/// </summary>
		public static void MarkEnd()
		{
			KeyValuePair<string, long> mark;
			long now;
			lock (_marks)
			{
				if (_marks.Count == 0)
				{
					return;
				}
				mark = _marks.Pop();
				now = _clock.ElapsedMilliseconds;
			}
			Report(string.Format("TIMER : {0} TOOK {1} ms (AT {2} ms)", mark.Key, now - mark.Value, now));
		}

		private static void Report(string message)
		{
			Action<string> handler = logHandler;
			if (handler != null)
			{
				handler(message);
			}
		}
	}
}
