using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Services.ConfigService.ABTesting
{
	/// <summary>
	/// Applies an A/B group's patches: an object whose keys are dotted paths into the configs, e.g.
	/// {"settings.maxLives": 6}, and whose values replace what is at that path.
	/// </summary>
	public static class SbsABConfigPatcher
	{
		public static void RewriteConfig(JSONNode gameConfig, JSONNode patches)
		{
			foreach (KeyValuePair<string, JSONNode> patch in patches.AsDictionary())
			{
				string[] keys = patch.Key.Split('.');
				IDictionary<string, JSONNode> target = gameConfig.AsDictionary();
				for (int i = 0; i < keys.Length - 1 && target != null; i++)
				{
					target = target.ContainsKey(keys[i]) ? target[keys[i]].AsDictionary() : null;
				}
				if (target != null)
				{
					target[keys[keys.Length - 1]] = patch.Value;
				}
			}
		}
	}
}
