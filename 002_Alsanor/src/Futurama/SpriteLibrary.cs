using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Serialized list of sprites, looked up by sprite name.
	/// </summary>
	public class SpriteLibrary : MonoBehaviour
	{
		public List<Sprite> sprites = new List<Sprite>();

		/// <summary>
		/// Returns the first sprite with that name, or null (logged) when none has it.
		/// </summary>
		public Sprite GetSpriteByName(string spriteName)
		{
			var sprite = sprites.Find(s => s != null && s.name == spriteName);
			if (sprite == null)
			{
				Log.WarningFormat("SPRITE LIBRARY {0}: no sprite named {1}", name, spriteName);
			}
			return sprite;
		}
	}
}
