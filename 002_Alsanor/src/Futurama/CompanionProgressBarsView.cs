using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Charge bar of the companion: a fill that moves to the progress, at once or over
	/// fillDuration, and a full-charge animation that reports its end.
	/// </summary>
	public class CompanionProgressBarsView : MonoBehaviour
	{
		public Image fill;
		public float fillDuration = 0.3f;
		public float fullChargeDuration = 0.5f;

		public void SetProgress(float progress, bool animate)
		{
			StopAllCoroutines();
			if (animate && gameObject.activeInHierarchy)
			{
				StartCoroutine(AnimateFill(progress, fillDuration, null));
			}
			else
			{
				fill.fillAmount = progress;
			}
		}

		public void AnimateFullCharge(Action onFinished)
		{
			StopAllCoroutines();
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(AnimateFill(1f, fullChargeDuration, onFinished));
			}
			else
			{
				fill.fillAmount = 1f;
				onFinished();
			}
		}

		private IEnumerator AnimateFill(float target, float duration, Action onFinished)
		{
			float start = fill.fillAmount;
			for (float t = 0f; t < duration; t += Time.deltaTime)
			{
				fill.fillAmount = Mathf.Lerp(start, target, t / duration);
				yield return null;
			}
			fill.fillAmount = target;
			if (onFinished != null)
			{
				onFinished();
			}
		}
	}
}
