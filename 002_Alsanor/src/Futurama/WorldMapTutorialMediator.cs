/*
 * Runs the world map tutorial as a per-frame state machine driven by the view's node checks,
 * moving between Drag, DragToClick, Click and Complete. The current step lives in a field, and
 * SetTutorialStep updates that field and the view together so the two stay in step. A click only
 * changes anything while in the Click step.
 */
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using Alsanor.Futurama;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama {
	public class WorldMapTutorialMediator : Mediator<IWorldMapTutorialView> {
		[Inject]
		public FrameUpdateSignal frameUpdateSignal { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		WorldMapTutorialView.TutorialStep tutorialStep;
		
		public override void OnRegister() {
			base.OnRegister();
		}

		protected override void CleanUp() {
			base.CleanUp();
		}

		/// <summary>
		/// True only for a player who has not got past the first level of world 0 and is currently
		/// in world 0; highestLevelIndex may be 0 or negative.
		/// </summary>
		bool CanShowTutorial() {
			return 
				user.highestWorldIndex == 0 
				&& user.highestLevelIndex <= 0
				&& levelDataProvider.currentWorldIndex == 0;
		}

		void SetTutorialStep(WorldMapTutorialView.TutorialStep step) {
			tutorialStep = step;
			view.SetTutorialStep(tutorialStep);
		}

		// --- Signal Handlers ---
		void OnClicked() {
			if (tutorialStep == WorldMapTutorialView.TutorialStep.Click) {
				SetTutorialStep(WorldMapTutorialView.TutorialStep.Complete);
			}
		}

		void OnFrameUpdate(float delta) {
			// Until the view reports that it is set up, each frame only calls Setup and skips the
			// step logic.
			if (!view.isSetup) {
				view.Setup();
				return;
			}

			switch (tutorialStep) {
				case WorldMapTutorialView.TutorialStep.Idle:
					break;

				case WorldMapTutorialView.TutorialStep.Drag:
					if (view.HasLeftFirstNode()) {
						SetTutorialStep(WorldMapTutorialView.TutorialStep.DragToClick);
					}
					break;

				case WorldMapTutorialView.TutorialStep.Click:
					if (view.HasLeftSecondNode()) {
						SetTutorialStep(WorldMapTutorialView.TutorialStep.Complete);
					}
					else if (!view.HasReachedSecondNode()) {
						// Moving back before the second node returns the tutorial to Drag.
						SetTutorialStep(WorldMapTutorialView.TutorialStep.Drag);
					}
					break;

				case WorldMapTutorialView.TutorialStep.DragToClick:
					if (view.HasReachedSecondNode() && view.HasLeftFirstNode()) {
						SetTutorialStep(WorldMapTutorialView.TutorialStep.Click);
					}
					else if (!view.HasReachedSecondNode() && !view.HasLeftFirstNode()) {
						// Falls back to Drag only when both checks are false; mixed results keep
						// DragToClick.
						SetTutorialStep(WorldMapTutorialView.TutorialStep.Drag);
					}
					break;

				case WorldMapTutorialView.TutorialStep.Complete:
					// SetActive(false) is called again on every frame while the step stays
					// Complete.
					view.SetActive(false);
					break;
			}
		}
	}
}
