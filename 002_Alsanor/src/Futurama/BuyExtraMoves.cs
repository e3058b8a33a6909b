/*
 * Buys a post-game extra-moves package chosen by how many were already bought this round. It
 * tracks the transaction, counts the item, deducts the price and clears finished climbers. It
 * grants one of each boost in the package, saves, increments extraMovesBought, plays the spend
 * sound, resumes and adds the moves, doubled during a DoubleExtraMoves event. When currency is
 * short, it opens the out-of-currency shop, which dispatches buyExtraMoves when a purchase
 * finishes, or shows "!AskForExtraMoves".
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class BuyExtraMoves : Command
	{
		[Inject] public bool startPurchaseOnOutOfCurrency { get; set; }

		[Inject] public IPricing pricing { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public AddMovesSignal addMoves { get; set; }
		[Inject] public ClearFinishedClimbersSignal clearFinishedClimbers { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject] public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public BuyExtraMovesSignal buyExtraMoves { get; set; }
		[Inject] public UpdateBoostsUISignal updateBoostsUI { get; set; }
		[Inject] public ITrackingService trackingService { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IAudioService audioService {get;set;}
		[Inject] public IUIState uiState { get; set; } 
		[Inject] public IEvents events { get; set; }

		public override void Execute()
		{
			// The package index is lastRoundStatistics.extraMovesBought, which this command raises
			// after each purchase. The first buy requests package 0 and the second requests
			// package 1.
			var package = pricing.GetPostGamePackage(lastRoundStatistics.extraMovesBought);
			if (user.currency >= package.price)
			{
				TrackBuyMoves(package);
				UpdateLastRoundStatistics();

				user.currency -= package.price;
				
				const bool skipClimberEvaluation = false;
				clearFinishedClimbers.Dispatch(skipClimberEvaluation);

				// Each listed boost type adds 1 to the user's stock and refreshes its UI; a type
				// listed twice adds 2.
				foreach (BoostType boostType in package.boosts)
				{
					var boostData = user.GetBoostData(boostType);
					boostData.amount += 1;
					updateBoostsUI.Dispatch(boostType);
				}
				saveUser.Dispatch(true);

				lastRoundStatistics.extraMovesBought += 1;
				audioService.Play(AudioId.SpendCurrency);
				managedViewEvent.Dispatch("!Resume");
				int moves = package.moves;
				// A package of 5 moves grants 10 while the DoubleExtraMoves event is current.
				if(events.currentEventType == EventTypeId.DoubleExtraMoves){
					moves*=2;
				}
				addMoves.Dispatch(moves);
			}
			else if (startPurchaseOnOutOfCurrency)
			{
				var continueSignal = buyExtraMoves;
				uiState.shop.Reset();
				uiState.outOfCurrency.amountCurrencyRequired = package.price - user.currency;
				uiState.outOfCurrency.isActive = true;
				uiState.shop.onPurchaseFinished = continueSignal.Dispatch;

				uiState.shop.referral = UIState.Shop.Referral.PostGameBoost;

				managedViewEvent.Dispatch("!OutOfCurrency");
			}
			else {
				managedViewEvent.Dispatch("!AskForExtraMoves");
			}
		}

		private void UpdateLastRoundStatistics()
		{
			// Creates the itemsBought entry at 0 before incrementing it.
			if (!lastRoundStatistics.itemsBought.ContainsKey("extra_health"))
			{
				lastRoundStatistics.itemsBought["extra_health"] = 0;
			}
			lastRoundStatistics.itemsBought["extra_health"] += 1;
		}

		private void TrackBuyMoves(PostGamePackage package)
		{
			trackCurrencyTransaction.Dispatch(new TrackCurrencyTransaction.TransactionData
			{
				type = "post_boost",
				item = "extra_moves",
				amountBought = package.moves,
				amountSpent = package.price,
				amountBeforeBuying = 0
			});
		}
	}
}
