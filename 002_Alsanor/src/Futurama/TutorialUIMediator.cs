/*
 * Drives the tutorial overlay view from signals: a show-step signal stores the step and renders
 * its localized speech text, while the tutorial-finished, game-ended and first-session-end signals
 * clear it. WireUp and TearDown attach and detach the same handlers, so a handler added to one
 * must be added to the other. _currentTutorialData is the state shared by showing, hiding and
 * RefreshView, which replays the stored step. A touch-to-continue on the view dispatches the
 * advance-tutorial and prepare-hint signals.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class TutorialUIMediator : OrientatedMediator<ITutorialUIView>
	{
		/// <summary>
		/// Last step shown; null means nothing is displayed, so RefreshView hides rather than
		/// replays.
		/// </summary>
		private TutorialViewData _currentTutorialData;

		public TutorialUIMediator()
		{
		}

		[Inject]
		public ShowTutorialStepSignal showTutorialStep { get; set; }

		[Inject]
		public TutorialFinishedSignal tutorialFinished { get; set; }

		[Inject]
		public TutorialInputCompletedSignal tutorialInputCompleted { get; set; }

		[Inject]
		public GameEndedSignal gameEnded { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public AdvanceTutorialSignal advanceTutorial { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public ShowFirstSessionEndAnimationSignal showFirstSessionEndAnimation { get; set; }

		[Inject]
		public PrepareHintSignal prepareHint { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		protected override void WireUp()
		{
			showTutorialStep.AddListener(ShowTutorialStep);
			tutorialFinished.AddListener(HideTutorial);
			gameEnded.AddListener(OnGameEnded);
			tutorialInputCompleted.AddListener(OnTutorialInputCompleted);
			showFirstSessionEndAnimation.AddListener(ShowFirstSessionEndAnimation);
			view.onTouchToContinue += OnTouchContinue;
		}

		protected override void TearDown()
		{
			showTutorialStep.RemoveListener(ShowTutorialStep);
			tutorialFinished.RemoveListener(HideTutorial);
			gameEnded.RemoveListener(OnGameEnded);
			tutorialInputCompleted.RemoveListener(OnTutorialInputCompleted);
			showFirstSessionEndAnimation.RemoveListener(ShowFirstSessionEndAnimation);
			view.onTouchToContinue -= OnTouchContinue;
		}

		private void OnGameEnded()
		{
			HideTutorial();
		}

		public override void RefreshView()
		{
			// Both checks are needed so a stored step is not redrawn once the tutorial is no
			// longer active.
			if(tutorial.isActive && _currentTutorialData != null)
			{
				ShowTutorialStep(_currentTutorialData);
			}
			else
			{
				HideTutorial();
			}
		}

		private void OnTouchContinue()
		{
			advanceTutorial.Dispatch();
			prepareHint.Dispatch();
		}

		private void OnTutorialInputCompleted()
		{
			view.HideNonInstructorSpeechBubbles();
		}

		private void ShowTutorialStep(TutorialViewData data)
		{
			// The previous step is kept so the typing sound plays only when the text changes;
			// replaying the same step on refresh stays silent.
			TutorialViewData oldTutorialData = _currentTutorialData;
			_currentTutorialData = data;

			view.RefreshTutorial(data);

			// The text fields are localization keys and are read back from the view after
			// RefreshTutorial, not from data.
			if(view.currentViewData != null && !string.IsNullOrEmpty(view.currentViewData.text))
			{
				string text = localizationService.GetText(view.currentViewData.text);

				if(!string.IsNullOrEmpty(view.currentViewData.secondaryText))
				{
					// The secondary key is localized first and passed as an argument to the
					// primary key's text.
					text = localizationService.GetText(view.currentViewData.text, localizationService.GetText(view.currentViewData.secondaryText));
				}

				// World 0, level 0 counts as the first level; the negated flag is passed to Show.
				bool isFirstLevel = (levelDataProvider.currentLevelIndex == 0 && levelDataProvider.currentWorldIndex == 0);

				view.Show(data.speaker, text, data.tapToContinue, !isFirstLevel, GetInstructorPosition(), orientationService.currentOrientation);

				if(data.speaker == TutorialStep.Speaker.Instructor ||
				   data.speaker == TutorialStep.Speaker.FirstSessionInstructor ||
				   data.speaker == TutorialStep.Speaker.BossBattleInstructor)
				{
					if(oldTutorialData == null || oldTutorialData.text != data.text)
					{
						// 25 ms of typing sound per character, e.g. 80 characters gives 2 seconds.
						float duration = 0.025f * text.Length;

						audioService.Play(AudioId.TextTyping, CharacterId.Default, -1, 0f, duration);
					}
				}
			}
		}

		Vector3 GetInstructorPosition()
		{
			Vector3 position = Vector3.zero;

			// Walks the list from its last entry and stops at the first field without the
			// Invisible component; if none is found the result stays zero.
			for(int i = board.allIndicesByScreenPositionBottomLeftToTop.Count - 1; i >= 0; i--)
			{
				int field = board.allIndicesByScreenPositionBottomLeftToTop[i];
				Entitas.Entity entity = board.GetItemAt(LayerId.Fields, field);

				if(entity.HasComponent(CId.Invisible) == false)
				{
					Vector2 screenPosition = board.GetScreenPos(field);
					// Only half the field's screen y is used, with x fixed at 0.
					position = new Vector3(0, screenPosition.y / 2f);
					break;
				}
			}

			return position;
		}

		protected override void OnOrientationChanged(ScreenOrientation newOrientation)
		{
			base.OnOrientationChanged(newOrientation);

			// Redraws because Show is given the current orientation.
			RefreshView();
		}

		void HideTutorial()
		{
			// Resets the boost tutorial flags in the shared UI state along with the stored step.
			uiState.boostPurchase.isTutorial = false;
			uiState.boostInfo.boostTutorial = false;
			uiState.boostPurchase.disabledBoosts = null;

			_currentTutorialData = null;
			view.Hide();
		}

		private void ShowFirstSessionEndAnimation()
		{
			HideTutorial();

			view.ShowFirstSessionEndAnimation(localizationService.GetText("ui_tutorial_game_complete"));
		}
	}
}
