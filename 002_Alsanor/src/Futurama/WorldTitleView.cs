/*
 * Shows a world heading and subtitle and animates them in and out through Animator triggers.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	[RequireComponent(typeof(Animator))]
	public class WorldTitleView : MediatableView, IWorldTitleView
	{
		public TextMeshProUGUI headtitle;
		public TextMeshProUGUI subtitel;
		private Animator _animator;

		protected override void Awake() {
			_animator = GetComponent<Animator>();
		}

		public void SetText(string head, string sub) {
			// Null or empty text keeps the current label, so a caller can update just one line.
			headtitle.text  = !string.IsNullOrEmpty(head) ? head : headtitle.text;
			subtitel.text = !string.IsNullOrEmpty(sub) ? sub : subtitel.text;
		}

		public void Animate(float showDuration) {
			StartCoroutine(RunAnimation(showDuration));
		}

		/// <summary>
		/// Fires IN, waits showDuration seconds of scaled game time, then fires OUT.
		/// </summary>
		IEnumerator RunAnimation(float showDuration) {
			_animator.SetTrigger("IN");
			yield return new WaitForSeconds(showDuration);
			_animator.SetTrigger("OUT");
		}
	}
}
