/*
 * Animates a vending machine board item. Hits add a charge light after the event's delay.
 * Activation plays a DOTween timeline that opens the glass, flies the spawn items to the given
 * coordinates, closes the glass and clears the charges. An Update event swaps the content sprite.
 * The durations returned to the caller cover only the delays, not the animations.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
	public class VendingMachineView : ComponentEventReceiverBase
	{
		public SpriteRenderer spriteRenderer;
		public ItemTypeMap[] map;
		public GameObject[] chargeLights;
		public SpriteRenderer activationLights;
		public SpriteRenderer[] spawnItems;
		public SpriteLibrary boardItemLib;
		public Transform mask;

		public Ease easeMoveX;
		public Ease easeMoveY;
		public Ease easeScale;
		public Ease easeOpenGlass;

		public const float OPEN_DURATION = 1.0f;
		public const float FLIGHT_DURATION = 1.0f;
		private static readonly Vector3 START_POS = new Vector3(0f, 0f, 0f);
		private static readonly Vector3 START_SCALE = new Vector3(0.6f, 0.6f, 1f);
		private static readonly Vector3 TARGET_SCALE = new Vector3(1f, 1f, 1f);

		/// <summary>
		/// Charges shown by the lights; incremented by Hit events and reset to zero when activation
		/// starts.
		/// </summary>
		private int _charges;
		private Sequence _sequence;

		public void Awake()
		{
			// The activation lights start fully transparent and are only faded in during
			// activation.
			activationLights.color = new Color(1f, 1f, 1f, 0f);
			UpdateChargeLights();
		}

		public override float OnEvent(ItemEvents.Event itemEvent)
		{
			float duration = 0.0f;
			switch (itemEvent.id)
			{
				case ItemEventId.Hit:
					duration = itemEvent.delay;
					StartCoroutine(ExecuteDelayed(itemEvent));
					break;
				case ItemEventId.Activated:
					duration = itemEvent.delay;
					StartCoroutine(ExecuteActivation(itemEvent));
					break;
				case ItemEventId.Update:
					// A value that is not a string becomes null, and the lookup then logs a
					// warning.
					string type = itemEvent.options["type"] as string;
					UpdateContentSprite(type);
					break;
			}

			return duration;
		}

		public void TestActivation()
		{
			ItemEvents.Event ev = new ItemEvents.Event();
			ev.options["coordinates"] = new List<Vector2>()
			{
				new Vector2(SeededRandom.NextFloat() * 400 - 200, SeededRandom.NextFloat() * 400 - 200),
				new Vector2(SeededRandom.NextFloat() * 400 - 200, SeededRandom.NextFloat() * 400 - 200),
				new Vector2(SeededRandom.NextFloat() * 400 - 200, SeededRandom.NextFloat() * 400 - 200),
			};

			StartCoroutine(ExecuteActivation(ev));
		}

		/// <summary>
		/// Timeline, in seconds after the delay: from 0 to 1 the glass opens and the lights fade
		/// in; just before 1 the items are placed; from 1 to 2 they fly; from 2 to 3 the glass
		/// closes and the lights fade out; at the end the items are hidden.
		/// </summary>
		private IEnumerator ExecuteActivation(ItemEvents.Event itemEvent)
		{
			yield return new WaitForSeconds(itemEvent.delay);

			// The charge count is cleared now, but the lights only show it when the callback at 2
			// s runs.
			_charges = 0;

			_sequence = DOTween.Sequence();

			_sequence.Insert(0f, mask.DOLocalMoveY(-100f, OPEN_DURATION).SetEase(easeOpenGlass));
			_sequence.Insert(0f, activationLights.DOColor(new Color(1f, 1f, 1f, 1f), OPEN_DURATION));

			_sequence.InsertCallback(OPEN_DURATION - 0.01f, () =>
			{
				var count = spawnItems.Length;
				for (var i = 0; i < count; i++)
				{
					var item = spawnItems[i];
					item.transform.localPosition = START_POS;
					item.transform.localScale = START_SCALE;
					item.gameObject.SetActive(true);
				}
			});

			// The type and rotation lists must have at least as many entries as the number of
			// items that fly.
			var targets = (List<Vector2>) itemEvent.options["coordinates"];
			var types = (List<string>) itemEvent.options["type"];
			var rotations = (List<int>) itemEvent.options["rotationDirection"];

			// Flies only as many items as both the target list and the spawn items allow; spawn
			// items without a target are still shown and hidden.
			var itemCount = Mathf.Min(targets.Count, spawnItems.Length);
			for (var i = 0; i < itemCount; i++)
			{
				var item = spawnItems[i];
				var target = targets[i];

				item.sprite = boardItemLib.GetSpriteByName(types[i]);
				item.transform.localRotation = Quaternion.Euler(0f, 0f, CannonView.ANGLES[rotations[i]]);

				// DOMoveX and DOMoveY use world positions, so the coordinates are taken as world
				// space.
				_sequence.Insert(1f, item.transform.DOMoveX(target.x, FLIGHT_DURATION).SetEase(easeMoveX));
				_sequence.Insert(1f, item.transform.DOMoveY(target.y, FLIGHT_DURATION).SetEase(easeMoveY));
				_sequence.Insert(1f, item.transform.DOScale(TARGET_SCALE, FLIGHT_DURATION).SetEase(easeScale));
			}

			_sequence.Insert(OPEN_DURATION * 2.0f, mask.DOLocalMoveY(0.0f, OPEN_DURATION).SetEase(easeOpenGlass));
			_sequence.Insert(OPEN_DURATION * 2.0f, activationLights.DOColor(new Color(1f, 1f, 1f, 0f), OPEN_DURATION));

			_sequence.InsertCallback(OPEN_DURATION * 2.0f, () =>
			{
				UpdateChargeLights();
			});

			_sequence.OnComplete(() =>
			{
				var count = spawnItems.Length;
				for (var i = 0; i < count; i++)
				{
					var item = spawnItems[i];
					item.gameObject.SetActive(false);
				}
			});

			_sequence.Play();
		}

		private IEnumerator ExecuteDelayed(ItemEvents.Event itemEvent)
		{
			yield return new WaitForSeconds(itemEvent.delay);

			_charges++;
			UpdateChargeLights();
		}

		private void UpdateContentSprite(string spriteName)
		{
			foreach (var itemTypeMap in map)
			{
				if (itemTypeMap.id == spriteName)
				{
					spriteRenderer.sprite = itemTypeMap.sprite;

					var count = spawnItems.Length;
					for (var i = 0; i < count; i++)
					{
						spawnItems[i].sprite = itemTypeMap.sprite;
					}

					return;
				}
			}

			Log.Warning("Couldn't find vending machine content sprite with name: " + spriteName);
		}

		private void UpdateChargeLights()
		{
			for (var i = 0; i < chargeLights.Length; i++)
			{
				// Light i is shown when i is below the charge count; with 2 charges, lights 0 and
				// 1 are on.
				chargeLights[i].SetActive(i < _charges);
			}
		}
	}
}
