/*
 * Drives the missing-content prompt. OnShow copies the prompt from uiState, RefreshView picks the
 * text and buttons for it, and the button events start downloads, redirect to an update or retry
 * an offline check. A blocking download sets _updateDownloadStatus, which makes the slow-update
 * listener poll the download status and re-run the ShouldShowContentMissing check. Finishing
 * either hands control to the stored onDownloadFinished callback or closes the screen behind the
 * loading screen. StartDownloadProcess switches the CDN service on, and both OnFinished and Close
 * switch it off.
 */
using Alsanor.Futurama.GameLogic.Level;

// ReSharper disable once CheckNamespace

using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Alsanor.Futurama
{
	public class ContentMissingMediator : ManagedMediator<IContentMissingView>
	{
		[Inject]
		public SlowUpdateSignal slowUpdate { get; set; }

		[Inject]
		public IAssetService assetService { get; set; }

		[Inject]
		public ICDNContentService cdnContentService { get; set; }

		[Inject]
		public IWorldConfig worldConfig { get; set; }

		[Inject]
		public SetWorldAndLoadAsyncSignal loadWorldAsync { get; set; }

		[Inject]
		public ILoadingScreenService loadingScreenService { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IUserDataService userData { get; set; }

		[Inject]
		public RedirectToUpdateSiteSignal redirectToUpdateSite { get; set; }

		[Inject]
		public ShouldShowContentMissingSignal shouldShowContentMissing { get; set; }

		/// <summary>
		/// True while a blocking download is in progress; OnSlowUpdate does nothing while it is
		/// false.
		/// </summary>
		private bool _updateDownloadStatus;

		/// <summary>
		/// Holds the last status shown, so the info text is rewritten only when the status changes.
		/// </summary>
		private AssetService.DownloadStatus _previousDownloadStatus;

		private ShouldShowContentMissing.ContentMissingPrompt _contentMissingPrompt;

		protected override void WireUp()
		{
			view.onClose += OnClose;
			view.onDownload += OnDownload;
			view.onDownloadMobile += OnDownloadMobile;
			view.onUpdateApp += OnUpdateApp;
			view.onOffline += OnOffline;

			slowUpdate.AddListener(OnSlowUpdate);
		}

		protected override void TearDown()
		{
			view.onClose -= OnClose;
			view.onDownload -= OnDownload;
			view.onDownloadMobile -= OnDownloadMobile;
			view.onUpdateApp -= OnUpdateApp;
			view.onOffline -= OnOffline;

			slowUpdate.RemoveListener(OnSlowUpdate);
		}

		public override void RefreshView()
		{
			var prompt = _contentMissingPrompt;
			// Prompts without their own text, such as Downloading, Offline or None, fall back to
			// the general info key.
			var tkey =
				prompt == ShouldShowContentMissing.ContentMissingPrompt.RequiredContentMissing ? "ui_contentmissing_required" :
				prompt == ShouldShowContentMissing.ContentMissingPrompt.EarlyDownload ? "ui_contentmissing_earlydownload" :
				prompt == ShouldShowContentMissing.ContentMissingPrompt.EarlyMobileDataDownload ? "ui_contentmissing_earlydownload_mobile" :
				prompt == ShouldShowContentMissing.ContentMissingPrompt.AppUpdateRequired ? "ui_contentmissing_update_required" : "ui_contentmissing_info";
			view.titleText = localizationService.GetText("ui_contentmissing_title");
			view.infoText = localizationService.GetText(tkey);
			view.downloadButtonText = localizationService.GetText("ui_contentmissing_download");
			view.remindMeButtonText = localizationService.GetText("ui_contentmissing_remindme");
			view.alwaysButtonText = localizationService.GetText("ui_contentmissing_always");
			view.wifiOnlyButtonText = localizationService.GetText("ui_contentmissing_wifionly");
			view.updateAppButtonText = localizationService.GetText("ui_contentmissing_update_now");
			view.offlineButtonText = localizationService.GetText("ui_contentmissing_button_retry");
			view.yesButtonText = localizationService.GetText("ui_contentmissing_yes");
			// Clearing the busy flag here means any refresh also ends the offline retry spinner.
			view.offlineButtonBusy = false;
			view.SetButtonState(prompt);
		}

		protected override void OnShow()
		{
			// The prompt is copied into a field so RefreshView works from this value, which an
			// offline retry may later replace.
			_contentMissingPrompt = uiState.contentMissing.contentMissingPrompt;
			_updateDownloadStatus = false;
			loadingScreenService.FinishLoading();
			base.OnShow();
		}

		private void OnSlowUpdate(float deltaTime)
		{
			if (_updateDownloadStatus)
			{
				var downloadStatus = assetService.GetDownloadStatus();
				if (downloadStatus != _previousDownloadStatus)
				{
					if (uiState.contentMissing.onlyCheckRequiredContent)
					{
						view.infoText = localizationService.GetText("ui_contentmissing_downloading");
					}
					else
					{
						// Example: with 3 of 10 directories synced, the text reads the localized
						// packages message followed by "3 / 10".
						view.infoText = $"{localizationService.GetText("ui_contentmissing_downloading_packages")} {cdnContentService.syncedDirectoriesCount} / {cdnContentService.directoriesCount}";
					}
					_previousDownloadStatus = downloadStatus;
				}

				// The check runs again only once the CDN is fully synced, or at once when only
				// required content matters. Any result other than RequiredContentMissing counts as
				// done; otherwise polling goes on.
				if (cdnContentService.IsSynced() || uiState.contentMissing.onlyCheckRequiredContent)
				{
					var result = new ReturnValue<ShouldShowContentMissing.ContentMissingPrompt>();
					shouldShowContentMissing.Dispatch(uiState.contentMissing.globalLevelIndex, uiState.contentMissing.onlyCheckRequiredContent, result);
					if (result.value != ShouldShowContentMissing.ContentMissingPrompt.RequiredContentMissing)
					{
						OnFinished();
					}
				}
			}
		}

		private void StartDownloadProcess(bool blocking)
		{
			cdnContentService.isEnabled = true;
			// The world is derived from the global level index through Progress, so that world's
			// content gets priority.
			cdnContentService.SetPriorityToWorld(new Progress(uiState.contentMissing.globalLevelIndex).world);
			if (blocking)
			{
				view.SetButtonState(ShouldShowContentMissing.ContentMissingPrompt.Downloading);
				_updateDownloadStatus = true;
			}
			else
			{
				Close();
			}
		}

		private void OnFinished()
		{
			cdnContentService.isEnabled = false;
			if (uiState.contentMissing.onDownloadFinished != null && IsAcceptingInput())
			{
				uiState.contentMissing.onDownloadFinished.Invoke();
				// The callback is cleared after use so a later poll cannot invoke it a second
				// time; the screen is not closed on this path.
				uiState.contentMissing.onDownloadFinished = null;
				_updateDownloadStatus = false;
			}
			else
			{
				Close();
			}
		}
		
		private void Close()
		{
			cdnContentService.isEnabled = false;
			audioService.Play(AudioId.NegativeButton, CharacterId.Default);

			// managedViewEvent is copied to a local, so the deferred lambda uses this reference
			// when the loading screen calls back.
			var managedViewEvent_ = managedViewEvent;
			IfAcceptingInput(() => {
				loadingScreenService.StartLoading(() => managedViewEvent_.Dispatch(_screenId + "!Close"));
			});

			// Polling stops even when IfAcceptingInput skipped the close.
			_updateDownloadStatus = false;
		}

		private void SetDownloadOverMobile(bool downloadOverMobile)
		{
			// The user setting and the asset service both store the inverse flag, and the user
			// data is written to disk right away.
			user.hasDownloadWIFIOnly = !downloadOverMobile;
			assetService.downloadOnWIFIOnly = !downloadOverMobile;
			userData.WriteToDisk(user.ExportLocal());
		}

		private void OnDownload()
		{
			// Mobile data is allowed only when the device is on a carrier network right now. On
			// cellular, wifi-only becomes false; on wifi or with no connection, it becomes true.
			SetDownloadOverMobile(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork);
			StartDownloadProcess(true);
		}

		private void OnDownloadMobile()
		{
			SetDownloadOverMobile(true);
			StartDownloadProcess(false);
		}

		private void OnClose()
		{
			Close();
		}

		private void OnUpdateApp()
		{
			redirectToUpdateSite.Dispatch();
		}

		private void OnOffline()
		{
			view.offlineButtonBusy = true;
			// After a delay of 3, the check runs only if the screen is still Active. A prompt
			// other than None replaces the stored one and refreshes the view, which also clears
			// the busy state; None closes the screen.
			delayedExecution.Dispatch(3, () =>
			{
				if (_viewState == UIFlow.ViewState.Active)
				{
					ReturnValue<ShouldShowContentMissing.ContentMissingPrompt> result = new ReturnValue<ShouldShowContentMissing.ContentMissingPrompt>();
					shouldShowContentMissing.Dispatch(uiState.contentMissing.globalLevelIndex, uiState.contentMissing.onlyCheckRequiredContent, result);
					if (result.value != ShouldShowContentMissing.ContentMissingPrompt.None)
					{
						_contentMissingPrompt = result.value;
						_updateDownloadStatus = false;
						RefreshView();
					}
					else
					{
						Close();
					}
				}
			});
		}
	}
}
