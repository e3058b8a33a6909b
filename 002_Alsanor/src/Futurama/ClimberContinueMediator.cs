/*
 * Offers a paid continue priced by pricing.climberContinuePrice, or giving the round up. Giving up
 * closes this screen, hands the give-up on, hides the board and, after a delay, asks for the lost
 * screen.
 */
namespace Alsanor.Futurama
{
	/// <summary>
	/// Mediator for the climber round's continue offer: a paid continue, or giving the round up.
	/// </summary>
	public class ClimberContinueMediator : ManagedMediator<IClimberContinueView>
	{
		[Inject] public ISettings settings { get; set; }
		[Inject] public IPricing pricing { get; set; }
		[Inject] public BuyClimberContinueSignal buyClimberContinue { get; set; }
		[Inject] public HandleGiveUpSignal handleGiveUp { get; set; }
		[Inject] public HideBoardSignal hideBoard { get; set; }
		[Inject] public DelayedExecutionSignal delayedExecution { get; set; }

		protected override void WireUp()
		{
			view.onBuyContinue += BuyContinue;
			view.onContinue += Continue;
			RefreshView();
		}

		protected override void TearDown()
		{
			view.onBuyContinue -= BuyContinue;
			view.onContinue -= Continue;
		}

		protected override void OnShow()
		{
			// The out-of-moves sound starts before the base show runs.
			audioService.Play(AudioId.OutOfMoves);
			base.OnShow();
		}

		public override void RefreshView()
		{
			view.titleText = localizationService.GetText("ui_climbercontinue_title");
			view.callToActionText = localizationService.GetText("button_climbercontinue_description");
			view.buttonBuyContinueText = localizationService.GetText("button_climbercontinue_buycontinue");
			view.buttonBuyContinuePriceText = pricing.climberContinuePrice.ToString();
			view.buttonContinueText = localizationService.GetText("button_climbercontinue_continue");
		}

		private void BuyContinue()
		{
			IfAcceptingInput(() => buyClimberContinue.Dispatch(true));
		}

		private void Continue()
		{
			IfAcceptingInput(() =>
			{
				// The steps run in this order: this screen quits, the round is given up, then the
				// board hides.
				managedViewEvent.Dispatch(_screenId + "!Quit");
				handleGiveUp.Dispatch();
				hideBoard.Dispatch(false);
				// The lost screen follows halfway through hiding the board.
				ManagedViewEventSignal signal = managedViewEvent;
				// The lambda uses the signal read here, not one read later. If
				// lastHurrahBoardHidePhaseDuration is 2, "!ContinueToLost" goes out after 1.
				delayedExecution.Dispatch(settings.view.lastHurrahBoardHidePhaseDuration * 0.5f, () => signal.Dispatch("!ContinueToLost"));
			});
		}
	}
}
