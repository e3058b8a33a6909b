namespace Alsanor.Futurama
{
	/// <summary>
	/// Mediator for the out-of-health screen of a boss battle: buys the first extra-health package
	/// or gives the round up, as the extra-moves screen does for moves.
	/// </summary>
	public class ExtraHealthMediator : ManagedMediator<IExtraHealthView>
	{
		[Inject] public ISettings settings { get; set; }
		[Inject] public IPricing pricing { get; set; }
		[Inject] public BuyExtraHealthSignal buyExtraHealth { get; set; }
		[Inject] public HandleGiveUpSignal handleGiveUp { get; set; }
		[Inject] public HideBoardSignal hideBoard { get; set; }
		[Inject] public DelayedExecutionSignal delayedExecution { get; set; }

		protected override void WireUp()
		{
			view.onBuyHealth += BuyHealth;
			view.onContinue += Continue;
			RefreshView();
		}

		protected override void TearDown()
		{
			view.onBuyHealth -= BuyHealth;
			view.onContinue -= Continue;
		}

		protected override void OnShow()
		{
			audioService.Play(AudioId.OutOfMoves);
			base.OnShow();
		}

		public override void RefreshView()
		{
			// BuyExtraHealth always sells package 0, so that package is the one shown.
			var package = pricing.GetExtraHealthPackage(0);
			view.extraHealthTitleText = localizationService.GetText("ui_extrahealth_title");
			view.extraHealthMessageText = localizationService.GetText("ui_extrahealth_text", package.moves);
			view.extraHealthButtonText = localizationService.GetText("button_extrahealth_buyhealth", package.moves);
			view.extraHealthButtonPriceText = package.price.ToString();
			view.continueButtonText = localizationService.GetText("button_extrahealth_continue");
			// The screen opens when the player's health has run out.
			view.health = 0f;
		}

		private void BuyHealth()
		{
			IfAcceptingInput(() => buyExtraHealth.Dispatch(true));
		}

		private void Continue()
		{
			IfAcceptingInput(() =>
			{
				managedViewEvent.Dispatch(_screenId + "!Quit");
				handleGiveUp.Dispatch();
				hideBoard.Dispatch(false);
				// The lost screen follows halfway through hiding the board.
				ManagedViewEventSignal signal = managedViewEvent;
				delayedExecution.Dispatch(settings.view.lastHurrahBoardHidePhaseDuration * 0.5f, () => signal.Dispatch("!ContinueToLost"));
			});
		}
	}
}
