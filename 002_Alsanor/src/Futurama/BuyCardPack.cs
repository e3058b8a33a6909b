/*
 * Spends currency on a card pack, following the same three-way flow as the single-card purchase.
 * On success, it draws one random card per tier listed in the pack's content, queues each card for
 * claiming, plays the pack sound, tracks the spend, saves and runs the callback. A short balance
 * either opens the out-of-currency view, with a single retry through BuyCardPackSignal after the
 * shop finishes, or opens the add-cards view.
 */
using System;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class BuyCardPack : Command
	{
		#region Parameter
		[Inject] public bool startPurchaseOnOutOfCurrency { get; set; }

		[Inject] public System.Action onPurchaseSuccessfulCallback { get; set; }

		[Inject] public CardPack cardPack { get; set; }
		#endregion


		[Inject] public IUser user { get; set; }

		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject] public BuyCardPackSignal buyCardPack { get; set; }

		[Inject] public ILastRoundStatistics lastRoundStatistics { get; set; }

		[Inject] public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }

		[Inject] public ITrackingService trackingService { get; set; }

		[Inject] public SaveUserSignal saveUser { get; set; }

		[Inject] public IUIState uiState { get; set; }

		[Inject] public ICollections collections { get; set; }

        [Inject] public IAudioService audioService { get; set; }

        public override void Execute()
		{
			var price = cardPack.price;

			if(user.currency >= price)
			{
				// Reads cardPack.price again, which is the same value as price above.
				user.currency -= cardPack.price;

				uiState.collections.ClearCardClaimState();

				foreach (var tier in cardPack.content)
				{
					// The predicate flags ids that are duplicates or are already in cardsToClaim.
					// Each drawn card is added before the next draw, so cards drawn earlier in
					// this loop are flagged too.
					var card = collections.GetRandomCardInTierOrAbove(tier, (cardId) => collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId));
					user.collectionsData.cardsToClaim.Add(card.id);
					uiState.collections.cardsToClaimNext.Add(card.id);
				}

				audioService.Play(AudioId.CollectionsBuyCardPack);

				TrackBuyCards(cardPack);

				bool save = false;
			    
				saveUser.Dispatch(save);

				onPurchaseSuccessfulCallback();
			}
			else if(startPurchaseOnOutOfCurrency)
			{
				
				var buyCardPack_ = buyCardPack;
				var onPurchaseSuccessfulCallback_ = onPurchaseSuccessfulCallback;
				var cardPack_ = cardPack;
				// For example, a pack costing 300 with 120 in hand needs 180 more.
				var amountCurrencyRequired = price - user.currency;

				uiState.outOfCurrency.isActive = true;
				uiState.outOfCurrency.amountCurrencyRequired = amountCurrencyRequired;
				uiState.shop.onPurchaseFinished = (success) => 
				{
					// Dispatched with false, so a second shortfall goes to "!AddCards" and does
					// not loop.
					buyCardPack_.Dispatch(false, onPurchaseSuccessfulCallback_, cardPack_);
				};

				managedViewEvent.Dispatch("!OutOfCurrency");
			}
		    else
            {
				managedViewEvent.Dispatch("!AddCards");
			}
		}

		/// <summary>
		/// The pack id, lower-cased, is tracked as the item, with no separate id field.
		/// </summary>
		private void TrackBuyCards(CardPack cardpack)
		{
			TrackCurrencyTransaction.TransactionData data = new TrackCurrencyTransaction.TransactionData()
			{
				type = "cards",
				item = cardpack.id.ToLower(),
				amountSpent = cardpack.price
			};

			trackCurrencyTransaction.Dispatch(data);
		}

       
    }
}
