/*
 * Mediates the modal dialog. It turns the current modal's steps into localized view data, and it
 * skips showing the modal when story is off or the modal was already seen. When the dialog
 * finishes, it marks the modal as seen, saves the user and sends a funnel event, then either runs
 * the modal's callback or dispatches "!Continue". The view's next and remove events only play
 * sounds.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class ModalMediator : ManagedMediator<IModalView>
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public TrackFunnelSignal trackFunnel { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		protected override void WireUp()
		{
			view.SetSkipText(localizationService.GetText("ui_skip"));
			view.dialogFinishedAction += OnFinished;
			view.onNext += OnNext;
			view.onRemoveModal += OnRemoveModal;
		}

		protected override void TearDown()
		{
			view.dialogFinishedAction -= OnFinished;
			view.onNext -= OnNext;
			view.onRemoveModal -= OnRemoveModal;
		}

		public override void RefreshView()
		{
			if (!Log.Assert(uiState.modal.modalData != null, "MODAL SCREEN CALLED WITHOUT VALID MODAL DATA"))
			{
				return;
			}

			IList<Modal.Step> steps = uiState.modal.modalData.steps;
			
			List<ModalView.ModalDialogViewData> modals = new List<ModalView.ModalDialogViewData>();

			// Step counter starting at 1, used in the localization key; for worldId "w2", modal id
			// 4 and the third step the key is "w2_modal4_step3".
			int level = 1;

			var currentLevel = levelDataProvider.currentLevel;
			// Lower-cased so it can be compared with step.character; only steps spoken by the
			// level's own character get the level's characterSkin, and other steps get an empty
			// skin.
			var levelCharacerId = currentLevel.characterId.ToString().ToLowerInvariant();

			foreach(Modal.Step step in steps)
			{
				modals.Add(new ModalView.ModalDialogViewData()
				{
					text = localizationService.GetText(uiState.modal.worldId + "_modal" + uiState.modal.modalData.id + "_step" + level),
					character = step.character,
					characterName = localizationService.GetText("character_" + step.character),
					expression = step.expression,
					skin = step.character == levelCharacerId ? currentLevel.characterSkin : string.Empty,
				});
				level++;
			}

			view.InitializeDialog(modals);
		}

		protected override void OnShow()
		{
			if (Log.Assert(uiState.modal.modalData != null, "MODAL SCREEN CALLED WITHOUT VALID MODAL DATA"))
			{
				// The modal counts as viewed when story is disabled or when a progress marker
				// exists for the current hard mode, world index and modal data; in that case the
				// view is not shown and OnFinished runs at once.
				bool hasModalAlreadyViewed = !user.hasStoryEnabled || 
					user.progressMarkers.IsModalSet(user.GetCurrentHardMode(), levelDataProvider.currentWorldIndex, uiState.modal.modalData);

				if (!hasModalAlreadyViewed)
				{
					base.OnShow();
				}
				else
				{
					Log.Info("Model already viewed before!");
					OnFinished();
				}
			}
			else
			{
				OnFinished();
			}
		}

		private void OnNext()
		{
			audioService.Play(AudioId.ModalNextBubble);
		}

		private void OnRemoveModal()
		{
			audioService.Play(AudioId.ModalFinished);
		}

		private void OnFinished()
		{
			// Adds the viewed marker and saves only when the marker is not already set, so later
			// finishes of the same modal do not save again.
			if (uiState.modal.modalData != null && !user.progressMarkers.IsModalSet(user.GetCurrentHardMode(), levelDataProvider.currentWorldIndex, uiState.modal.modalData))
			{
				user.progressMarkers.AddModal(user.GetCurrentHardMode(), levelDataProvider.currentWorldIndex, uiState.modal.modalData);
				saveUser.Dispatch(false);
			}

			this.TrackFunnel();

			if (uiState.modal.callback != null)
			{
				uiState.modal.callback();
			}
			else
			{
				managedViewEvent.Dispatch("!Continue");
			}
		}

		private void TrackFunnel()
		{
			if(uiState.modal != null && uiState.modal.modalData != null) {
				int progress = levelDataProvider.currentLevelProgress.ToInt();
				// For level progress 5 this gives funnel id 498 and a name of "modal_5_" followed
				// by the modal id.
				int funnelId = (progress * 100) - 2;

				string funnelName ="modal_" + progress + "_" + uiState.modal.modalData.id;
				
				trackFunnel.Dispatch (funnelId, funnelName);
			}
		}
	}
}
