using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Progress towards the collection cards of this period: one item per round up to the last
	/// card unlock, a card on the rounds that unlock one, and the time left until the reset.
	/// </summary>
	public class CollectiblesProgressView : MonoBehaviour
	{
		public class ViewData
		{
			public List<Collection.CardUnlockInfo> cardsUnlockInfo;
			public int roundsPlayed;
			public int numCardsToClaim;
			/// <summary>
			/// Index in cardsUnlockInfo of the card this round unlocked, or -1.
			/// </summary>
			public int cardUnlockedIndex;
			public DateTime resetTime;
			/// <summary>
			/// Localised text that receives the time left as its argument.
			/// </summary>
			public string resetText;
			/// <summary>
			/// When set, the round just played fills up in DoAnimateProgress.
			/// </summary>
			public bool animate;
			public bool doubleCardsEventActive;
			/// <summary>
			/// Where the card unlocked this round flies to after the fill.
			/// </summary>
			public RectTransform collectionsTarget;
		}

		public float cardFlyDuration = 0.5f;

		public CollectiblesProgressItem itemPrefab;
		public Transform itemContainer;
		public TextMeshProUGUI resetLabel;
		public TextMeshProUGUI cardsToClaimLabel;

		private readonly List<CollectiblesProgressItem> _items = new List<CollectiblesProgressItem>();
		private ViewData _data;
		private IAudioService _audioService;
		private bool _shouldUpdateText;

		public void Setup(ViewData data, IAudioService audioService)
		{
			_data = data;
			_audioService = audioService;
			_items.ForEach(item => Destroy(item.gameObject));
			_items.Clear();
			int rounds = data.cardsUnlockInfo.Count > 0 ? data.cardsUnlockInfo[data.cardsUnlockInfo.Count - 1].numRoundsToUnlockCard : 0;
			for (int round = 1; round <= rounds; round++)
			{
				var item = Instantiate(itemPrefab);
				item.transform.SetParent(itemContainer != null ? itemContainer : transform);
				item.SetWidthScaleFactor(1f / rounds);
				var unlock = data.cardsUnlockInfo.Find(info => info.numRoundsToUnlockCard == round);
				item.SetCardActive(unlock != null);
				if (unlock != null)
				{
					item.cardView.Init(unlock.tierUnlockedMinimum, round <= data.roundsPlayed);
				}
				item.doubleCardsEventIcon.SetActive(data.doubleCardsEventActive);
				bool filled = round < data.roundsPlayed || (round == data.roundsPlayed && !data.animate);
				item.SetProgressComplete(filled);
				_items.Add(item);
			}
			cardsToClaimLabel.text = data.numCardsToClaim.ToString();
			UpdateText();
		}

		public void SetShouldUpdateText(bool shouldUpdateText)
		{
			_shouldUpdateText = shouldUpdateText;
			UpdateText();
		}

		/// <summary>
		/// Fills the item of the round just played.
		/// </summary>
		public IEnumerator DoAnimateProgress()
		{
			int index = _data == null ? -1 : _data.roundsPlayed - 1;
			if (index >= 0 && index < _items.Count)
			{
				bool milestone = _data.cardUnlockedIndex >= 0;
				if (_audioService != null)
				{
					_audioService.Play(milestone ? AudioId.CollectionsHitDailyCollectibleBarMilestone : AudioId.CollectionsFillDailyCollectibleBar);
				}
				yield return StartCoroutine(_items[index].DoAnimateProgress());
				if (milestone && _data.collectionsTarget != null)
				{
					yield return StartCoroutine(FlyCard(_items[index].cardView.transform, _data.collectionsTarget.position));
				}
			}
		}

		private IEnumerator FlyCard(Transform card, Vector3 target)
		{
			Vector3 start = card.position;
			for (float t = 0f; t < cardFlyDuration; t += Time.deltaTime)
			{
				card.position = Vector3.Lerp(start, target, t / cardFlyDuration);
				yield return null;
			}
			card.position = target;
		}

		private void Update()
		{
			if (_shouldUpdateText)
			{
				UpdateText();
			}
		}

		private void UpdateText()
		{
			if (_data == null)
			{
				return;
			}
			var left = _data.resetTime - Alsanor.ThreadSafe.Time.Now();
			if (left < TimeSpan.Zero)
			{
				left = TimeSpan.Zero;
			}
			resetLabel.text = string.Format(_data.resetText, string.Format("{0}:{1:D2}:{2:D2}", (int)left.TotalHours, left.Minutes, left.Seconds));
		}
	}
}
