/*
 * Shows and hides the tutorial's helping hand in response to tutorial signals. A new step dims the
 * background to alpha 0.5 and then either animates the hand along the step's points or hides it.
 * Completed input hides the hand, and the finished tutorial clears the dimming and hides it.
 * Listeners are added in OnRegister and removed in OnRemove.
 */
using UnityEngine;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	//This is the view interface layer protection via the mediator
	public class TutorialMediator : Alsanor.Strange.Mediators.Mediator<ITutorialView> 
	{

		[Inject]
		public IGamePhases phases{ get; set; }

		[Inject]
		public ShowTutorialStepSignal showTutorialStep { get; set; }

		[Inject]
		public TutorialInputCompletedSignal tutorialInputCompleted { get; set; }		

		[Inject]
		public TutorialFinishedSignal tutorialFinished { get; set; }

		[Inject]
		public SetBackgroundCoverAlphaSignal setBackgroundCoverAlpha { get; set; }

		private Alsanor.Strange.Mediators.IMediatableView _companionView;
		private Alsanor.Strange.Mediators.IMediatableView _tutorialView;

		public override void OnRegister()
		{
			showTutorialStep.AddListener(ShowTutorialStep);
			tutorialInputCompleted.AddListener(OnTutorialInputCompleted);
			tutorialFinished.AddListener(OnTutorialFinished);

			base.OnRegister();
		}

		public override void OnRemove()
		{
			showTutorialStep.RemoveListener(ShowTutorialStep);
			tutorialInputCompleted.RemoveListener(OnTutorialInputCompleted);
			tutorialFinished.RemoveListener(OnTutorialFinished);

			base.OnRemove();
		}

		private void ShowTutorialStep(TutorialViewData data)
		{
			setBackgroundCoverAlpha.Dispatch(0.5f);
			// An empty helpingHand list means the step has no hand, so any hand left from an
			// earlier step is hidden.
			if(data.helpingHand.Count > 0)
			{
				view.AnimateHelpingHand(data.helpingHand);
			}
			else
			{
				view.HideHelpingHand();
			}
		}

		private void OnTutorialInputCompleted()
		{
			view.HideHelpingHand();
		}

		private void OnTutorialFinished()
		{
			setBackgroundCoverAlpha.Dispatch(0.0f);
			view.HideHelpingHand();
		}

		private void UpdateUI()
		{
			PhaseType phase = phases.currentType;

			// Hides the hand in every phase other than receiving input and activating the
			// companion.
			if(phase != PhaseType.ReceivingInput && phase != PhaseType.ActivatingCompanion)
			{
				view.HideHelpingHand();
			}
		}
	}
	
}
