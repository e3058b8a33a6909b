// Stand-in for Unity: Debug.Log* written to the console, PlayerPrefs kept in a file, Resources that hold no assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum LogType { Error, Warning, Exception }

	/// <summary>Writes to standard output: messages as they are, warnings and errors with a "Warning:"/"Error:" mark.</summary>
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

		public static void LogError(object message) => Console.WriteLine("Error: " + message);

		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));

		internal static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
	}

	/// <summary>Strings kept by key in PlayerPrefs.json under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
						: new Dictionary<string, string>();
				return values;
			}
		}

		/// <summary>The stored string, or "" if the key has none.</summary>
		public static string GetString(string key) => Values.TryGetValue(key, out var value) ? value : string.Empty;

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	/// <summary>There are no assets here: every load finds nothing and says so in the log.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			Debug.LogWarning("Resources.Load: nothing at '" + path + "' (no assets here).");
			return null;
		}

		public static T Load<T>(string path) where T : Object => (T)Load(path);

		/// <summary>Nothing is loaded, so nothing is unloaded; the operation is done at once.</summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}
}
