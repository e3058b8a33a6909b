// Stand-in for Unity: scenes — none are built here; the one open scene is the host's, and loads find nothing and say so.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public bool isLoaded { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>Only the host's own scene is open (named ""), since no scene can be loaded.</summary>
		public static int sceneCount => 1;

		/// <summary>Raised when a scene has loaded; none ever does here.</summary>
		public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetSceneAt(int index)
		{
			if (index != 0) throw new ArgumentException("Index " + index + " is out of range: only one scene is open.");
			return new Scene { name = string.Empty, isLoaded = true };
		}

		/// <summary>No scene of that name is loaded: an empty, unloaded scene.</summary>
		public static Scene GetSceneByName(string name) => new Scene();

		/// <summary>No scenes are built here: nothing is loaded, the log says so, and the operation is done at once.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			Debug.LogWarning("SceneManager: scene '" + sceneName + "' not loaded (no scenes are built here).");
			return new AsyncOperation();
		}

		/// <summary>No loaded scene has that name: false.</summary>
		public static bool UnloadScene(string sceneName)
		{
			Debug.LogWarning("SceneManager: scene '" + sceneName + "' is not loaded, nothing to unload.");
			return false;
		}
	}
}
