using System.Collections;
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
	public class HardModeBadgeWorldView : HardModeBadgeViewBase {

		public SpriteRenderer spriteRenderer;
		public TextMeshPro textLabel;

		protected override void SetSprite(Sprite sprite) {
			spriteRenderer.enabled = sprite != null;
			spriteRenderer.sprite = sprite;
		}

		protected override void SetNummber(int hardMode) {
			//3.2.x Changed the behaviour to show true HardMode levels in contrast to the proposed values.
			textLabel.enabled = hardMode > 0;
			textLabel.text = hardMode.ToString();
			// Turns the label off and back on over the next two frames so the new world-space text
			// is redrawn.
			StartCoroutine(FixTMPro());
		}

		private IEnumerator FixTMPro()
		{
			yield return null;
			textLabel.gameObject.SetActive(false);
			yield return null;
			textLabel.gameObject.SetActive(true);
		}
	}
}
