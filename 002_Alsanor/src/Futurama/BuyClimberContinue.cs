/*
 * Buys a climber continue with in-game currency when the user holds at least
 * pricing.climberContinuePrice. It records the transaction and round statistics, deducts the
 * price, clears finished climbers, saves, plays the spend sound and dispatches "!Resume". When
 * currency is short and startPurchaseOnOutOfCurrency is set, it opens the out-of-currency shop
 * with the shortfall and sets the shop's onPurchaseFinished to dispatch buyClimberContinue again.
 * Otherwise it shows "!AskForClimberContinue".
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class BuyClimberContinue : Command
	{
		[Inject] public bool startPurchaseOnOutOfCurrency { get; set; }

		[Inject] public IUser user { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject] public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public BuyClimberContinueSignal buyClimberContinue { get; set; }
		[Inject] public ClearFinishedClimbersSignal clearFinishedClimbers { get; set; }
		[Inject] public ITrackingService trackingService { get; set; }
		[Inject] public IPricing pricing { get; set; }
		[Inject] public IAudioService audioService { get; set; }
		[Inject] public IUIState uiState { get; set; }

		public override void Execute()
		{
			var climberContinuePrice = pricing.climberContinuePrice;
			if (user.currency >= climberContinuePrice)
			{
				TrackBuyClimberContinue(climberContinuePrice);
				UpdatedLastRoundStatistics();

				user.currency -= climberContinuePrice;
				// Passes true here, while the extra-health and extra-moves purchases pass false as
				// skipClimbersEvaluation.
				clearFinishedClimbers.Dispatch(true);

				saveUser.Dispatch(true);

				audioService.Play(AudioId.SpendCurrency);

				managedViewEvent.Dispatch("!Resume");
			}
			else if (startPurchaseOnOutOfCurrency)
			{
				var continueSignal = buyClimberContinue;
				uiState.shop.Reset();
				uiState.shop.onPurchaseFinished = continueSignal.Dispatch;
				// The shortfall shown to the shop: a price of 30 with 12 held asks for 18.
				uiState.outOfCurrency.amountCurrencyRequired = climberContinuePrice - user.currency;
				uiState.outOfCurrency.isActive = true;

				uiState.shop.referral = UIState.Shop.Referral.PostGameBoost;

				managedViewEvent.Dispatch("!OutOfCurrency");
			}
			else {
				managedViewEvent.Dispatch("!AskForClimberContinue");
			}
		}

		private void UpdatedLastRoundStatistics()
		{
			if (!lastRoundStatistics.itemsBought.ContainsKey("climber_continue"))
			{
				lastRoundStatistics.itemsBought["climber_continue"] = 0;
			}
			// Counts this purchase in itemsBought, creating the entry at 0 first so the increment
			// has a value to add to.
			lastRoundStatistics.itemsBought["climber_continue"] += 1;

			int value;
			// A continue is counted in purchasedBoostsUsed for payers and in boostsUsed otherwise.
			// TryGetValue leaves value at 0 for a missing key, so the first use stores 1.
			if (trackingService.playerIsPayer)
			{
				lastRoundStatistics.purchasedBoostsUsed.TryGetValue(BoostType.ClimberContinue, out value);
				lastRoundStatistics.purchasedBoostsUsed[BoostType.ClimberContinue] = value + 1;
			}
			else
			{
				lastRoundStatistics.boostsUsed.TryGetValue(BoostType.ClimberContinue, out value);
				lastRoundStatistics.boostsUsed[BoostType.ClimberContinue] = value + 1;
			}
		}

		private void TrackBuyClimberContinue(int price)
		{
			// Always reports one continue bought, with amountBeforeBuying fixed at 0.
			trackCurrencyTransaction.Dispatch(new TrackCurrencyTransaction.TransactionData
			{
				type = "post_boost",
				item = "climber_continue",
				amountBought = 1,
				amountSpent = price,
				amountBeforeBuying = 0
			});
		}
	}
}
