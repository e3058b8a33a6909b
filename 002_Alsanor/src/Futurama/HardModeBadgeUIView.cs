using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
	public class HardModeBadgeUIView : HardModeBadgeViewBase {

		public Image badgeImage;
		public TextMeshProUGUI textLabel;

		protected override void SetSprite(Sprite sprite) {
			// A missing sprite hides the image instead of drawing an empty one.
			badgeImage.enabled = sprite != null;
			badgeImage.sprite = sprite;
		}

		protected override void SetNummber(int hardMode) {
			//3.2.x Changed the behaviour to show true HardMode levels in contrast to the proposed values.
			textLabel.enabled = hardMode > 0;
			textLabel.text = hardMode.ToString();
		}
	}
}
