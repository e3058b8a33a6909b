using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Loads sprites by name from a resources folder when they are first asked for and keeps them
	/// while they are in use: each GetSpriteByName is matched by a ReturnSpriteToLibrary, and a
	/// sprite nobody uses any more is let go.
	/// </summary>
	public class DynamicSpriteFactory : MonoBehaviour
	{
		/// <summary>
		/// Resources folder holding the sprites, e.g. "Cards".
		/// </summary>
		public string resourceFolder;

		private readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();
		private readonly Dictionary<string, int> _useCounts = new Dictionary<string, int>();

		/// <summary>
		/// Null when there is no sprite of that name.
		/// </summary>
		public Sprite GetSpriteByName(string spriteName)
		{
			Sprite sprite;
			if (!_sprites.TryGetValue(spriteName, out sprite))
			{
				sprite = Resources.Load<Sprite>(string.IsNullOrEmpty(resourceFolder) ? spriteName : resourceFolder + "/" + spriteName);
				if (sprite == null)
				{
					return null;
				}
				// The caller hands the sprite back by its name.
				sprite.name = spriteName;
				_sprites[spriteName] = sprite;
				_useCounts[spriteName] = 0;
			}
			_useCounts[spriteName]++;
			return sprite;
		}

		public void ReturnSpriteToLibrary(string spriteName)
		{
			int count;
			if (!_useCounts.TryGetValue(spriteName, out count))
			{
				return;
			}
			if (count <= 1)
			{
				_useCounts.Remove(spriteName);
				_sprites.Remove(spriteName);
			}
			else
			{
				_useCounts[spriteName] = count - 1;
			}
		}
	}
}
