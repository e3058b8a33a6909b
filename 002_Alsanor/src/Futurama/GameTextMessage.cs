/*
 * Shows one message string on all TextMeshPro labels in textViews at once and plays it by firing
 * the named trigger on the animator.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama {
	public class GameTextMessage : MonoBehaviour {
		public Animator animator;
		public string animationTrigger;
		public TextMeshProUGUI[] textViews;

		public string text {
			set {
				foreach (var textView in textViews) {
					textView.text = value;
				}
			}
		}

		public void Show(string trigger) {
			animator.SetTrigger(trigger);
		}
	}
}
