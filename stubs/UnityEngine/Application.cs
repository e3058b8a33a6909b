// Stand-in for Unity: the app's surroundings on this machine — paths, platform, network, screen, device, Quit, OpenURL.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, Android = 11, LinuxPlayer = 13 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		static string _persistentDataPath;

		/// <summary>Always true: the game runs, it is not edited.</summary>
		public static bool isPlaying => true;

		/// <summary>Held for the host; frames run at the host's pace.</summary>
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// The folder the game keeps its files in: $UNITY_PERSISTENT_DATA_PATH if set, else "Alsanor" in the user's
		/// local application data folder (~/.local/share/Alsanor on Linux). Created when first asked for.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
				{
					var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(path))
						path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Alsanor");
					Directory.CreateDirectory(path);
					_persistentDataPath = path;
				}
				return _persistentDataPath;
			}
		}

		public static RuntimePlatform platform =>
			RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
			: RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

		/// <summary>Whether this machine has a network connection up.</summary>
		public static NetworkReachability internetReachability =>
			NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

		/// <summary>The language of the user's culture on this machine.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				var culture = CultureInfo.CurrentUICulture;
				if (culture.Name.StartsWith("zh")) return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				var english = culture.TwoLetterISOLanguageName == "iv" ? "English" : new CultureInfo(culture.TwoLetterISOLanguageName).EnglishName;
				return Enum.TryParse(english.Split(' ').First(), out SystemLanguage language) ? language : SystemLanguage.Unknown;
			}
		}

		/// <summary>There is no browser here: the address is logged.</summary>
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: no browser here; url " + url);

		/// <summary>Sends OnApplicationQuit to the scripts that have awoken.</summary>
		public static void Quit()
		{
			foreach (var mb in PlayerLoop.Scripts().Where(m => m.awoken).ToList()) Messages.Send(mb, "OnApplicationQuit");
		}

		/// <summary>No scenes are built here: nothing is loaded, and the log says so.</summary>
		public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadSceneAsync(name, SceneManagement.LoadSceneMode.Single);
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	/// <summary>A phone screen of 1080 x 1920 pixels held upright; orientation and auto-rotation hold what is set.</summary>
	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
	}

	public static class SystemInfo
	{
		/// <summary>This machine's name.</summary>
		public static string deviceModel => Environment.MachineName;

		public static string operatingSystem => RuntimeInformation.OSDescription;
	}

	public enum KeyCode { Escape = 27 }

	/// <summary>No keyboard, mouse or touch reaches the engine here: nothing is ever pressed.</summary>
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => false;

		public static bool GetMouseButtonDown(int button) => false;
	}
}
