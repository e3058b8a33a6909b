/*
 * Spends currency on one card. If the balance covers price, it deducts the price, queues the card
 * to be claimed, tracks the transaction, marks the card's tier as bought, saves and runs the
 * success callback. If the balance is short and startPurchaseOnOutOfCurrency is set, it opens the
 * out-of-currency view. When the shop purchase finishes, it re-dispatches itself through
 * BuyCardSignal with that flag false. Otherwise it opens the add-cards view.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class BuyCard : Command
	{
		#region Parameter

		[Inject] public bool startPurchaseOnOutOfCurrency { get; set; }

		[Inject] public System.Action onPurchaseSuccessfulCallback { get; set; }

        [Inject] public Collection.Card card { get; set; }

		[Inject] public int price { get; set; }

		#endregion

        [Inject] public IUser user { get; set; }

		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject] public BuyCardSignal buyCard { get; set; }

		[Inject] public ILastRoundStatistics lastRoundStatistics { get; set; }

		[Inject] public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }

		[Inject] public ITrackingService trackingService { get; set; }

		[Inject] public SaveUserSignal saveUser { get; set; }

		[Inject] public IUIState uiState { get; set; }

		[Inject] public ICollections collections { get; set; }

		public override void Execute()
		{
			if (user.currency >= price)
			{
				user.currency -= price;

				// The claim state is cleared before the new id is added, so the next-to-claim list
				// starts from this purchase.
				uiState.collections.ClearCardClaimState();

                user.collectionsData.cardsToClaim.Add(card.id);
                uiState.collections.cardsToClaimNext.Add(card.id);

                TrackBuyCard(card, price);

				bool save = false;

                // The flag is set per tier, so buying any card of a tier marks the whole tier as
                // bought.
                user.cardOffers.boughtTiers[card.tier] = true;

				saveUser.Dispatch(save);

				onPurchaseSuccessfulCallback();
			}
			else if(startPurchaseOnOutOfCurrency)
			{
				// These locals are captured by the callback below, which runs after this Execute
				// has returned.
				var buyCard_ = buyCard;
				var onPurchaseSuccessfulCallback_ = onPurchaseSuccessfulCallback;
				var card_ = card;
				// With price 500 and currency 320, this is 180, the amount the out-of-currency
				// view asks for.
				var amountCurrencyRequired = price - user.currency;

				uiState.outOfCurrency.isActive = true;
				uiState.outOfCurrency.amountCurrencyRequired = amountCurrencyRequired;
				uiState.shop.onPurchaseFinished = (success) => 
				{
					// Retries with the flag false, so a balance that is still short leads to
					// "!AddCards" and not another out-of-currency prompt. The shop's success value
					// is ignored.
					buyCard_.Dispatch(false, onPurchaseSuccessfulCallback_, card_, price);
				};

				managedViewEvent.Dispatch("!OutOfCurrency");
			}
		    else
            {
				managedViewEvent.Dispatch("!AddCards");
			}
		}

		/// <summary>
		/// The card id is lower-cased before it is tracked.
		/// </summary>
		private void TrackBuyCard(Collection.Card card, int price)
		{
			TrackCurrencyTransaction.TransactionData data = new TrackCurrencyTransaction.TransactionData()
			{
				type = "cards",
				item = "single_card",
                id = card.id.ToLower(),
				amountSpent = price
			};

			trackCurrencyTransaction.Dispatch(data);
		}
	}
}
