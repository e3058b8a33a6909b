using System;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The game's logger. Each line is tagged "[DEBUG]", "[INFO]", "[WARNING]" or "[ERROR]" (the tags
	/// UnityLogHandler reads), handed to logHandler and offered to addBreadcrumb. Without a handler the
	/// line goes to the console.
	/// </summary>
	public static class Log
	{
		public static LogHandler logHandler;

		/// <summary>
		/// Receives every line that is not a debug line, e.g. to keep the latest ones for error reports.
		/// </summary>
		public static event Action<string> addBreadcrumb;

		/// <summary>
		/// Version of the config in use; error lines carry it once it is set.
		/// </summary>
		public static string configVersion;

		public static void Debug(string message)
		{
			Write("DEBUG", message, null);
		}

		public static void DebugFormat(string format, params object[] args)
		{
			Write("DEBUG", Format(format, args), null);
		}

		public static void Info(string message)
		{
			Write("INFO", message, null);
		}

		public static void InfoFormat(string format, params object[] args)
		{
			Write("INFO", Format(format, args), null);
		}

		/// <summary>
		/// details, when not empty, follows the message after " : ".
		/// </summary>
		public static void Warning(string message, string details = null)
		{
			Write("WARNING", message, details);
		}

		public static void WarningFormat(string format, params object[] args)
		{
			Write("WARNING", Format(format, args), null);
		}

		public static void Error(string message, string details = null)
		{
			Write("ERROR", message, details);
		}

		public static void ErrorFormat(string format, params object[] args)
		{
			Write("ERROR", Format(format, args), null);
		}

		/// <summary>
		/// Logs an error when condition is false and returns condition, so callers can write
		/// if (Log.Assert(x != null, "...")) { use x }.
		/// </summary>
		public static bool Assert(bool condition, string message, string details = null)
		{
			if (!condition)
			{
				Write("ERROR", "ASSERTION FAILED : " + message, details);
			}
			return condition;
		}

		/// <summary>
		/// Like Assert, for conditions the game cannot go on without. It does not throw: the caller
		/// decides what to skip.
		/// </summary>
		public static bool AssertFatal(bool condition, string message)
		{
			if (!condition)
			{
				Write("ERROR", "FATAL ASSERTION FAILED : " + message, null);
			}
			return condition;
		}

		public static bool AssertWarning(bool condition, string message)
		{
			if (!condition)
			{
				Write("WARNING", "ASSERTION FAILED : " + message, null);
			}
			return condition;
		}

		/// <summary>
		/// With no arguments the format string is taken as it is, so braces in it need no escaping.
		/// </summary>
		private static string Format(string format, object[] args)
		{
			return args == null || args.Length == 0 ? format : string.Format(format, args);
		}

		private static void Write(string tag, string message, string details)
		{
			string line = "[" + tag + "] " + message;
			if (!string.IsNullOrEmpty(details))
			{
				line += " : " + details;
			}
			if (tag == "ERROR" && !string.IsNullOrEmpty(configVersion))
			{
				line += " (config " + configVersion + ")";
			}

			LogHandler handler = logHandler;
			if (handler != null)
			{
				handler(line);
			}
			else
			{
				Console.WriteLine(line);
			}

			Action<string> breadcrumb = addBreadcrumb;
			if (breadcrumb != null && tag != "DEBUG")
			{
				breadcrumb(line);
			}
		}
	}
}
