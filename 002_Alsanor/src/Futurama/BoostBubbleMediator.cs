using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Bubble of the boost being applied: shown by ShowBoostBubbleSignal, it accepts the boost once
	/// its selections are complete, cancels it, or opens the boost's info screen.
	/// </summary>
	public class BoostBubbleMediator : Mediator<IBoostBubbleView>
	{
		[Inject] public IBoost boost { get; set; }
		[Inject] public IGamePhases phases { get; set; }
		[Inject] public IUIState uiState { get; set; }
		[Inject] public ILocalizationService localizationService { get; set; }
		[Inject] public ShowBoostBubbleSignal showBoostBubble { get; set; }
		[Inject] public ResetBoostSelectionSignal resetBoostSelection { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }

		public override void OnRegister()
		{
			view.acceptBoost += OnAcceptBoost;
			view.cancelBoost += OnCancelBoost;
			view.showBoostInfo += OnShowBoostInfo;
			showBoostBubble.AddListener(OnShowBoostBubble);
			view.SetVisibility(false);
			base.OnRegister();
		}

		public override void OnRemove()
		{
			view.acceptBoost -= OnAcceptBoost;
			view.cancelBoost -= OnCancelBoost;
			view.showBoostInfo -= OnShowBoostInfo;
			showBoostBubble.RemoveListener(OnShowBoostBubble);
			base.OnRemove();
		}

		private void OnShowBoostBubble(bool visible, BoostType type)
		{
			if (visible)
			{
				// The boost button only asks for the bubble; the boost itself is activated here.
				if (boost.currentInfo == null || boost.type != type)
				{
					boost.Activate(type);
				}
				bool requiresSelections = boost.currentInfo != null && boost.currentInfo.requiredSelections > 0;
				view.SetLayout(type, requiresSelections);
				view.infoBubbleText = localizationService.GetText("boosts_description_" + type);
				view.buttonLabelText = localizationService.GetText("ui_boost_bubble_button");
			}
			view.SetVisibility(visible);
		}

		private void OnAcceptBoost()
		{
			if (phases.currentType == PhaseType.ActivatingBoost && boost.isInputComplete)
			{
				boost.AcceptAction();
			}
		}

		/// <summary>
		/// Clears the selection (which hides the bubble) and gives the board back to the player.
		/// </summary>
		private void OnCancelBoost()
		{
			if (phases.currentType != PhaseType.ActivatingBoost)
			{
				return;
			}
			resetBoostSelection.Dispatch();
			phases.Enter(PhaseType.ReceivingInput);
		}

		private void OnShowBoostInfo()
		{
			uiState.boostInfo.boostType = boost.type;
			managedViewEvent.Dispatch("!ShowBoostInfo");
		}
	}
}
