using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// A story comic of a world, read from the world's "comics" entries in the keys of Modal:
	/// "id", "l" (level, counted from 1), "t" (display time name), plus "r" (resource path of the
	/// comic asset) and "p" (number of parts, at least 1).
	/// </summary>
	[Serializable]
	public class Comic : IUpdateable
	{
		private const string COMIC_ID = "id";
		private const string LEVEL_INDEX_KEY = "l";
		private const string DISPLAY_TIME_KEY = "t";
		private const string RESOURCE_PATH_KEY = "r";
		private const string PARTS_KEY = "p";

		/// <summary>
		/// Values are parsed by name from the "t" string.
		/// </summary>
		public enum DisplayTime
		{
			LevelStart,
			LevelWon
		}

		public int id { get; set; }
		public int levelIndex { get; set; }
		public DisplayTime displayTime { get; set; }
		public string resourcePath { get; set; }
		public int parts { get; set; }

		public Comic()
		{
			parts = 1;
		}

		public Comic(JSONNode data)
		{
			Update(data);
		}

		public void Update(JSONNode data)
		{
			id = data.GetInt(COMIC_ID);
			levelIndex = data.GetInt(LEVEL_INDEX_KEY) - 1;
			displayTime = EnumUtils.ParseEnum<DisplayTime>(data.GetString(DISPLAY_TIME_KEY, DisplayTime.LevelStart.ToString()));
			resourcePath = data.GetString(RESOURCE_PATH_KEY);
			parts = Math.Max(1, data.GetInt(PARTS_KEY, 1));
		}

		/// <summary>
		/// One path per part: the resource path itself for a single part, otherwise the path with
		/// "_1", "_2", ... appended.
		/// </summary>
		public List<string> GetResourcePaths()
		{
			var paths = new List<string>();
			if (parts <= 1)
			{
				paths.Add(resourcePath);
				return paths;
			}

			for (int i = 1; i <= parts; i++)
			{
				paths.Add(resourcePath + "_" + i);
			}

			return paths;
		}

		/// <summary>
		/// True when the asset of every part is on the device.
		/// </summary>
		public bool ComicAssetsAvailable(IAssetService assetService)
		{
			foreach (var path in GetResourcePaths())
			{
				if (string.IsNullOrEmpty(path) || !assetService.IsResourceAvailable(path))
				{
					return false;
				}
			}

			return true;
		}
	}
}
