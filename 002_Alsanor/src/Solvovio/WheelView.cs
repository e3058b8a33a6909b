/*
 * Shows a wheel's colored lights. SetColorCount chooses the light collection whose light count
 * matches the count given and hides the other collections. The other events use that chosen
 * collection, so SetColorCount has to come first. Every event's work runs after its delay, and
 * that delay is the only duration reported.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Solvovio
{
	public class WheelView : ComponentEventReceiverBase
	{
		public WheelLightsCollectionView[] lightCollectionViews;
		public GameObject triggerObject;
		public SpriteRenderer backgroundSprite;

		WheelLightsCollectionView _activeLightCollectionView;

		public override float OnEvent(ItemEvents.Event itemEvent)
		{
			var duration = 0f;
			switch (itemEvent.id)
			{
				case ItemEventId.SetColorCount:
					duration = itemEvent.delay;
					StartCoroutine(ExecuteDelayed(itemEvent, () =>
					{
						var colorCount = (int) itemEvent.options["color_count"];

						for (var i = 0; i < lightCollectionViews.Length; i++)
						{
							var lightCollectionView = lightCollectionViews[i];

							// If more than one collection matches, the last one stays active.
							if (lightCollectionView.colorCount == colorCount)
							{
								lightCollectionViews[i].gameObject.SetActive(true);
								_activeLightCollectionView = lightCollectionView;
							}
							else
							{
								lightCollectionViews[i].gameObject.SetActive(false);
							}

							// Every collection is reset, active or not, so all lights start out
							// off.
							lightCollectionView.Reset();
						}

						triggerObject.SetActive(false);
					}));
					break;

				case ItemEventId.ActivateColor:
					duration = itemEvent.delay;
					StartCoroutine(ExecuteDelayed(itemEvent, () =>
					{
						// The option must hold a boxed int; it is unboxed and then cast to
						// ColorId.
						var color = (ColorId) (int) itemEvent.options["color"];
						_activeLightCollectionView.ActivateColor(color);
						_activeLightCollectionView.transform.DOPunchScale(new Vector3(.25f, .25f, 0f), .5f, 0);

					}));
					break;
				
				case ItemEventId.Triggered:
					duration = itemEvent.delay;
					StartCoroutine(ExecuteDelayed(itemEvent, () =>
					{
						_activeLightCollectionView.Reset();
					}));
					break;
				
				case ItemEventId.Dissolve:
					duration = itemEvent.delay;
					StartCoroutine(ExecuteDelayed(itemEvent, () =>
					{
						_activeLightCollectionView.transform.DOScale(new Vector3(2f, 2f, 0f), 1f);
						// FastBeyond360 turns the full 2400 degrees, more than six turns, instead
						// of taking the shortest way.
						_activeLightCollectionView.transform.DORotate(new Vector3(0f, 0f, 2400f), 2f, RotateMode.FastBeyond360);
					}));
					break;
			}

			return duration;
		}

		IEnumerator ExecuteDelayed(ItemEvents.Event itemEvent, Action action)
		{
			yield return new WaitForSeconds(itemEvent.delay);
			action?.Invoke();
		}
	}
}
