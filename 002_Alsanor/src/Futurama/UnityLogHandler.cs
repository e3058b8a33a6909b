/*
 * Sends a formatted log line to the Unity console method chosen by the bracketed tag inside the
 * message.
 */
using UnityEngine;
using System.Text.RegularExpressions;


namespace Alsanor.Futurama
{
	public static class UnityLogHandler
	{
        static string debugColor = "orange";

		public static void Init () {}


		public static void Log (string message)
		{
			// Example: "[WARNING] low disk" yields WARNING; the greedy capture runs to the last ]
			// before any ), and no match gives an empty tag and the default branch.
			string tag = Regex.Match(message, @"\[([^)]*)\]").Groups[1].Value;

			switch (tag){
			case "WARNING":
				UnityEngine.Debug.LogWarning(message);
				break;
			case "ERROR":
				UnityEngine.Debug.LogError(message);
				break;
			case "DEBUG":
				UnityEngine.Debug.Log("<color=" + debugColor + ">" + message + "</color>");
				break;
			default:
				UnityEngine.Debug.Log(message);
				break;
			}
		}
	}
}
