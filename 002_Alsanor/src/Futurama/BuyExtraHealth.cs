/*
 * Buys the extra-health package at index 0 of pricing.GetExtraHealthPackage when the user can
 * afford it. It tracks the transaction, deducts the price, clears finished climbers with
 * evaluation, saves and counts extraHealthBought. It then dispatches "!Resume" and adds
 * package.moves as health. When currency is short, it either opens the out-of-currency shop, whose
 * finished purchase dispatches buyExtraHealth again, or shows "!AskForExtraHealth".
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class BuyExtraHealth : Command
	{
		[Inject] public bool startPurchaseOnOutOfCurrency { get; set; }

		[Inject] public IPricing pricing { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public AddHealthSignal addHealth { get; set; }
		[Inject] public ClearFinishedClimbersSignal clearFinishedClimbers { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject] public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public BuyExtraHealthSignal buyExtraHealth { get; set; }
		[Inject] public UpdateBoostsUISignal updateBoostsUI { get; set; }
		[Inject] public ITrackingService trackingService { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IUIState uiState { get; set; }

		public override void Execute()
		{
			// The package index is always 0, so repeated purchases get the same package and price.
			var package = pricing.GetExtraHealthPackage(0);
			if (user.currency >= package.price)
			{
				TrackBuyHealth(package);

				user.currency -= package.price;
				
				const bool skipClimbersEvaluation = false;
				clearFinishedClimbers.Dispatch(skipClimbersEvaluation);

				saveUser.Dispatch(true);

				lastRoundStatistics.extraHealthBought += 1;

				managedViewEvent.Dispatch("!Resume");
				addHealth.Dispatch(package.moves);
			}
			else if (startPurchaseOnOutOfCurrency)
			{
				var continueSignal = buyExtraHealth;
				uiState.shop.Reset();
				uiState.shop.onPurchaseFinished = continueSignal.Dispatch;
				// The shortfall is the package price minus current currency; a price of 50 with 20
				// held asks for 30.
				uiState.outOfCurrency.amountCurrencyRequired = package.price - user.currency;
				uiState.outOfCurrency.isActive = true;

				uiState.shop.referral = UIState.Shop.Referral.PostGameBoost;

				managedViewEvent.Dispatch("!OutOfCurrency");
			}
			else {
				managedViewEvent.Dispatch("!AskForExtraHealth");
			}
		}

		private void TrackBuyHealth(PostGamePackage package)
		{
			// The health package's moves field is reported as the amount bought.
			trackCurrencyTransaction.Dispatch(new TrackCurrencyTransaction.TransactionData
			{
				type = "post_boost",
				item = "extra_health",
				amountBought = package.moves,
				amountSpent = package.price,
				amountBeforeBuying = 0
			});
		}
	}
}
