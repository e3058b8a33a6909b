/*
 * Shows one friend avatar with its frame and hard-mode badge, deriving sorting orders from the
 * parent's child count so that later siblings draw above earlier ones.
 */
using UnityEngine;

namespace Alsanor.Futurama {
	public class WorldMapNodeUserPic : MonoBehaviour {
		public SpriteRenderer userPic;
		public SpriteRenderer frameRenderer;
		public HardModeBadgeWorldView badgeView;
		public SpriteRenderer badgeRenderer;
		public Renderer badgeTextRenderer;

		public void SetUserPic(Sprite sprite) {
			userPic.sprite = sprite;

			// With 3 children: frame 39, picture 40, badge 41, badge text 42.
			frameRenderer.sortingOrder = 10 * transform.parent.childCount + 9;
			userPic.sortingOrder = 10 * transform.parent.childCount + 10;

			var spriteSize = userPic.sprite.bounds.size.x;
			// Scales so the sprite's width becomes 0.63 units whatever its size.
			userPic.transform.localScale = new Vector3(0.63f/spriteSize, 0.63f/spriteSize, 0.63f/spriteSize);
		}

		public void SetHardMode(int hardMode) {
			int sortingOrder = 10 * transform.parent.childCount + 11;
			badgeRenderer.sortingOrder = sortingOrder;
			badgeTextRenderer.sortingOrder = sortingOrder + 1;

			badgeView.SetHardMode(hardMode);
		}
	}
}
