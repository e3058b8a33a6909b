/*
 * Sets the image to a world thumbnail sprite loaded from Resources under Graphics/WorldThumbnails
 * by world id. If no sprite is found, it keeps the current sprite and logs a warning.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
	public class WorldBackgroundComponent : MonoBehaviour
	{
		public Image image;
		public void SetWorld(string worldId)
		{
			var portrait = Resources.Load<Sprite> ("Graphics/WorldThumbnails/" + worldId);
			if (portrait != null) {
				image.sprite = portrait;
			} else {
				Log.Warning ("Couldn't find sprite in library: "+worldId, string.Empty);
			}
		}
	}
}
