/*
 * Hosts two spin wheels, an ad-spin view and a diamond view, both instantiated under this object.
 * It tracks which one is current and swaps them, waiting for the outgoing view's hide animation
 * before the other is shown. It also declares a plain data bag for populating the window.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Solvovio
{
	public class SpinWindowView : WireableView, ISpinWindowView
	{
		public AdSpinView adView { get; private set; }

		public DiamondWheelView diamondView { get; private set; }

		public ISpinView currentWheel { get; private set; }

		public DiamondWheelView diamondViewPrefab;
		public AdSpinView adViewPrefab;

		void Awake()
		{
			// Both wheels are created up front. The ad wheel is the one shown first; the diamond
			// wheel starts inactive, which AnimateSwitchWheel uses to tell which wheel is showing.
			adView = GameObject.Instantiate<AdSpinView>(adViewPrefab);
			adView.transform.SetParent(transform);

			diamondView = GameObject.Instantiate<DiamondWheelView>(diamondViewPrefab);
			diamondView.transform.SetParent(transform);
			diamondView.gameObject.SetActive(false);

			currentWheel = adView;
			adView.Show(false);
		}

		void OnDestroy()
		{
		}

		public void ToggleActiveWheel(bool animate)
		{
			// Unity cannot start coroutines on inactive objects, so toggling is skipped while the
			// window is hidden.
			if (gameObject != null && gameObject.activeInHierarchy && gameObject.activeSelf)
			{
				// Cancels a switch that is still in progress so that two switches never overlap.
				StopAllCoroutines();
				StartCoroutine(AnimateSwitchWheel(animate));
			}
		}

		/// <summary>
		/// Swaps to the diamond wheel immediately, with no hide animation for the ad wheel.
		/// </summary>
		public void ShowDiamondWheel()
		{
			adView.gameObject.SetActive(false);
			currentWheel = diamondView;
			diamondView.Show(true);
		}

		System.Collections.IEnumerator AnimateSwitchWheel(bool animate)
		{
			if (diamondView == null || adView == null || diamondView.switchWheelButton == null || adView.switchWheelButton == null)
			{
				yield break;
			}

			// An inactive diamond view means the ad wheel is showing. Each branch hides the
			// current wheel, moves the enabled switch button to the incoming wheel, and then shows
			// it.
			if (!diamondView.gameObject.activeSelf)
			{
				currentWheel = diamondView;
				adView.Hide(animate);
				adView.switchWheelButton.enabled = false;
				diamondView.switchWheelButton.enabled = true;

				if (animate)
				{
					// Polls each frame until the hide animation finishes, so both wheels are never
					// animating at once.
					while (adView.isAnimating)
					{
						yield return null;
					}
				}

				diamondView.Show(animate);
			}
			else
			{
				currentWheel = adView;
				diamondView.Hide(animate);
				diamondView.switchWheelButton.enabled = false;
				adView.switchWheelButton.enabled = true;
				if (animate)
				{
					while (diamondView.isAnimating)
					{
						yield return null;
					}
				}
				adView.Show(animate);
			}
		}

		/// <summary>
		/// A plain data bag with no behaviour of its own.
		/// </summary>
		public class ViewData
		{
			public GetAdSpinStatus.Status status;
			public List<Settings.AdSpin.Prize> prizes;
			public int numberOfJackpotSpins;
			public int numberOfJackpotSegments;
			public bool animate;
			public JackpotProgressView.JackpotViewData jackpotData;
			public int jackPotRewardIndex;
		}
	} //end of class SpinWindowView
} //end of namespace Alsanor.Solvovio
