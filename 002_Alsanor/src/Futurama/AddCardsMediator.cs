/*
 * Feeds the card shop view and turns its clicks into purchases. WireUp subscribes to the view's
 * close and buy events and fills the view; TearDown removes the same handlers. RefreshView builds
 * one CardPack for each pack in collections.cardPacks and, when offers are enabled, one
 * CardOfferData from user.cardOffers, then hands both lists to the view. Each buy dispatches a
 * signal with RefreshView as its callback, and the offer timer also calls RefreshView, so the shop
 * is rebuilt after a purchase or when the period ends.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Card shop: lists the card packs and this period's single-card offers, and buys them.
	/// </summary>
	public class AddCardsMediator : ManagedMediator<IAddCardsView>
	{
		/// <summary>
		/// One card pack as shown in the shop.
		/// </summary>
		public class CardPack
		{
			public string id;
			public string name;
			public string includes;
			public int price;
			public List<Collection.Card.Tier> tiers;
			/// <summary>
			/// One line per tier, e.g. "2x Rare".
			/// </summary>
			public string[] tierContent;
			public string buyButton;
		}

		/// <summary>
		/// The single cards offered this period, by tier, with their prices and whether each was
		/// bought already.
		/// </summary>
		public class CardOfferData
		{
			public List<Collection.Card> cards;
			public List<int> prices;
			public List<bool> boughtTiers;
			public int endTime;
			public Action timerEndEvent;
			public TimerCountDownView.FormatTimerOutput outputFormatting;
			public string title;
		}

		[Inject] public ICollections collections { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public BuyCardPackSignal buyCardPack { get; set; }
		[Inject] public BuyCardSignal buyCard { get; set; }

		protected override void WireUp()
		{
			view.onClose += OnClose;
			view.onBuyCardPackClicked += OnBuyCardPack;
			view.onBuyCardClicked += OnBuyCard;
			RefreshView();
		}

		protected override void TearDown()
		{
			view.onClose -= OnClose;
			view.onBuyCardPackClicked -= OnBuyCardPack;
			view.onBuyCardClicked -= OnBuyCard;
		}

		public override void RefreshView()
		{
			view.titleText = localizationService.GetText("ui_collections_shop_title");
			var packs = new List<CardPack>();
			foreach (var pack in collections.cardPacks)
			{
				var tierContent = new List<string>();
				// Tiers are listed in enum order, and any tier absent from the pack is skipped.
				// For example, content [Common, Rare, Common] gives two lines, "2x" for Common and
				// "1x" for Rare, ordered by the enum rather than by the content.
				foreach (Collection.Card.Tier tier in Enum.GetValues(typeof(Collection.Card.Tier)))
				{
					int count = pack.content.FindAll(t => t == tier).Count;
					if (count > 0)
					{
						tierContent.Add(count + "x " + localizationService.GetText(tier.ToLocaKey()));
					}
				}
				packs.Add(new CardPack
				{
					id = pack.id,
					name = localizationService.GetText("ui_collections_shop_" + pack.id),
					includes = localizationService.GetText("ui_collections_shop_includes"),
					price = pack.price,
					tiers = pack.content,
					tierContent = tierContent.ToArray(),
					buyButton = localizationService.GetText("ui_collections_shop_button_buy")
				});
			}
			var offers = new List<CardOfferData>();
			// At most one offer block is added; without it the list stays empty and the view shows
			// only packs.
			if (collections.cardOffersEnabled && user.cardOffers.currentCardOffers != null)
			{
				offers.Add(GetCardOffers());
			}
			view.SetCardData(packs, offers);
		}

		private CardOfferData GetCardOffers()
		{
			var cardOffers = user.cardOffers;
			var data = new CardOfferData
			{
				cards = new List<Collection.Card>(),
				prices = new List<int>(),
				boughtTiers = new List<bool>(),
				endTime = cardOffers.endEventEpoch,
				timerEndEvent = RefreshView,
				title = localizationService.GetText("ui_collections_shop_offer_title")
			};
			foreach (var offer in cardOffers.currentCardOffers)
			{
				// A key missing from currentPrices or boughtTiers leaves price at 0 and bought at
				// false. The three lists stay index-aligned, with one entry per offer.
				int price;
				bool bought;
				cardOffers.currentPrices.TryGetValue(offer.Key, out price);
				cardOffers.boughtTiers.TryGetValue(offer.Key, out bought);
				data.cards.Add(collections.GetCard(offer.Value));
				data.prices.Add(price);
				data.boughtTiers.Add(bought);
			}
			return data;
		}

		private void OnBuyCardPack(string packId)
		{
			// The pack is looked up by id at click time, and RefreshView is passed so the shop is
			// rebuilt after the buy.
			IfAcceptingInput(() => buyCardPack.Dispatch(true, RefreshView, collections.GetCardPack(packId)));
		}

		private void OnBuyCard(string cardId, int price)
		{
			IfAcceptingInput(() => buyCard.Dispatch(true, RefreshView, collections.GetCard(cardId), price));
		}

		private void OnClose()
		{
			IfAcceptingInput(() => managedViewEvent.Dispatch(_screenId + "!Close"));
		}

		protected override void OnBackButtonPressed()
		{
			OnClose();
		}
	}
}
