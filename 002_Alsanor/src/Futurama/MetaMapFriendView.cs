/*
 * Shows one friend's avatar on a level node: it sets the picture sprite and passes the hard-mode
 * value on to its badge view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama {
	public class MetaMapFriendView : MonoBehaviour {
		public Image picture;
		public HardModeBadgeUIView badgeView;

		public void SetPicture(Sprite pictureSprite)
		{
			picture.sprite = pictureSprite;
		}

		public void SetHardMode(int hardMode)
		{
			badgeView.SetHardMode(hardMode);
		}
	}
}
