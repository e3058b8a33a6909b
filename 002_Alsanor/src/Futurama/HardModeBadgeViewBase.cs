/*
 * Picks a medal sprite and a number for a hard-mode level. Half of badgeLibrary's sprite count is
 * the highest medal. Levels at or above that medal use it and show their true value, and lower
 * levels show their own medal with number 0.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public abstract class HardModeBadgeViewBase : MonoBehaviour {

		public SpriteLibrary badgeLibrary;

		public enum BadgeSize { Small, Big }
		public BadgeSize size;
	
		public void SetHardMode(int hardMode)
		{
			//take the internal badge that is of interest
			var maxBadgeValue = badgeLibrary.sprites.Count / 2;
			var proposedBadgeValue = Mathf.Min(hardMode, maxBadgeValue);
			
			string format = size == BadgeSize.Big ? "medal-big{0:00}" : "medal-small{0:00}";
			string spriteName = string.Format(format, proposedBadgeValue);

			// set the sprite and nummber accordingly
			SetSprite(badgeLibrary.GetSpriteByName(spriteName));
			// With 10 sprites the cap is 5. Level 3 gives medal-small03 and 0. Level 7 gives
			// medal-small05 and 7.
			SetNummber(hardMode < maxBadgeValue ? 0 : hardMode);
		}

		protected abstract void SetSprite (Sprite sprite);
		protected abstract void SetNummber(int hardMode);
	}
}
