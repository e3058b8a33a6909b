using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Companion HUD: shows the charge and state, and turns the button into activation (which
	/// marks the targets and waits for a tap on the board) or cancellation.
	/// </summary>
	public class CompanionMediator : OrientatedMediator<ICompanionView>
	{
		[Inject] public ICompanion companion { get; set; }
		[Inject] public ILevel level { get; set; }
		[Inject] public IRound round { get; set; }
		[Inject] public IGamePhases phases { get; set; }
		[Inject] public ITutorial tutorial { get; set; }
		[Inject] public CompanionUpdatedSignal companionUpdated { get; set; }
		[Inject] public CompanionChargeScoredSignal companionChargeScored { get; set; }
		[Inject] public GetCompanionTargetsSignal getCompanionTargets { get; set; }
		[Inject] public MarkTargetsSignal markTargets { get; set; }
		[Inject] public ResetTargetsSignal resetTargets { get; set; }
		[Inject] public GameStartedSignal gameStarted { get; set; }
		[Inject] public GameEndedSignal gameEnded { get; set; }

		/// <summary>
		/// Runs for each layout the orientated view builds, so each new layout is set up again.
		/// </summary>
		protected override void WireUp()
		{
			view.Init(level.hasBoss);
			view.InstatiateCharacter(level.characterId, level.characterSkin);
			view.activateCompanion += OnActivate;
			view.cancelCompanion += OnCancel;
			companionUpdated.AddListener(RefreshView);
			companionChargeScored.AddListener(view.ShowCompanionScoreEffect);
			gameStarted.AddListener(view.Show);
			gameEnded.AddListener(view.Hide);
			if (round.gameMode == GameMode.Running)
			{
				view.Show();
			}
			RefreshView();
		}

		protected override void TearDown()
		{
			if (view == null)
			{
				return;
			}
			view.activateCompanion -= OnActivate;
			view.cancelCompanion -= OnCancel;
			companionUpdated.RemoveListener(RefreshView);
			companionChargeScored.RemoveListener(view.ShowCompanionScoreEffect);
			gameStarted.RemoveListener(view.Show);
			gameEnded.RemoveListener(view.Hide);
		}

		public override void RefreshView()
		{
			var state = companion.state;
			view.UpdateState(state, tutorial.isActive && state == CompanionState.Ready);
			view.ShowProgress(companion.chargeLevel);
			if (state != CompanionState.Activated)
			{
				view.ShowBubble(false, string.Empty, false);
			}
		}

		/// <summary>
		/// Only a charged companion activates, and only while the board takes input.
		/// </summary>
		private void OnActivate()
		{
			if (companion.state != CompanionState.Ready || phases.currentType != PhaseType.ReceivingInput)
			{
				return;
			}
			companion.previousState = companion.state;
			companion.state = CompanionState.Activated;
			var targets = new List<int>();
			getCompanionTargets.Dispatch(targets);
			markTargets.Dispatch(targets);
			phases.Enter(PhaseType.ActivatingCompanion);
			view.ShowBubble(true, localizationService.GetText(companion.descriptionLocalizationKey), companion.isCancelable);
			companionUpdated.Dispatch();
		}

		private void OnCancel()
		{
			if (companion.state != CompanionState.Activated || !companion.isCancelable)
			{
				return;
			}
			companion.state = CompanionState.Ready;
			resetTargets.Dispatch();
			phases.Enter(PhaseType.ReceivingInput);
			companionUpdated.Dispatch();
		}
	}
}
