/*
 * The common base for tutorial bubbles. TutorialUIView sets currentText, showIndicator and
 * position, then calls Show or Hide.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public abstract class TutorialSpeechBubbleBase : MonoBehaviour
	{
		public abstract void Show();
		public abstract void Hide();

		public string currentText { get; set; }
		public bool showIndicator { get; set; }

		public Vector3 position
		{
			set { transform.localPosition = value; }
		}
	}
}
