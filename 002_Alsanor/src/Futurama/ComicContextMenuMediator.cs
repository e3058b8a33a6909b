/*
 * Mediates the comic pause menu. WireUp and TearDown attach and detach the four view events, and
 * RefreshView fills the button labels from localization. Each handler asks for the screen to close
 * by dispatching _screenId plus "!Close" on managedViewEvent, either before or after its own work.
 * Share also sends a tracking event and opens a native screenshot share.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace Alsanor.Futurama
{
	public class ComicContextMenuMediator : ManagedMediator<IComicContextMenuView>
	{
		[Inject]
		public INativeShareService shareService { get; set; }

		[Inject]
		public QuitComicSignal quitComic { get; set; }

		[Inject]
		public RestartComicSignal restartComic { get; set; }

		[Inject]
		public TrackComicSignal trackComic { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		protected override void WireUp()
		{
			view.onResume += Resume;
			view.onShare += Share;
			view.onReplay += Replay;
			view.onQuit += Quit;
		}

		protected override void TearDown()
		{
			view.onResume -= Resume;
			view.onShare -= Share;
			view.onReplay -= Replay;
			view.onQuit -= Quit;
		}

		protected override void OnBackButtonPressed()
		{
			// The back button runs the same Resume path, but only through IfAcceptingInput, not
			// directly.
			IfAcceptingInput(Resume);
		}

		public override void RefreshView()
		{
			view.resumeText = localizationService.GetText("ui_comiccontext_continue");
			view.shareText = localizationService.GetText("ui_comiccontext_share");
			view.replayText = localizationService.GetText("ui_comiccontext_replay");
			view.quitText = localizationService.GetText("ui_comiccontext_quit");
		}

		protected override void OnShow()
		{
			base.OnShow();

			audioService.Play(AudioId.PauseMenuShow, CharacterId.Default);
		}

		void Resume()
		{
			managedViewEvent.Dispatch(_screenId + "!Close");
		}

		void Share()
		{
			int world = uiState.comic.worldIndex;
			int level = uiState.comic.comicData.levelIndex;

			TrackComicSignal comicSignal = this.trackComic;
			TrackingCall.ComicTackingData comicTrackingData = new TrackingCall.ComicTackingData()
				{trackId = TrackingCall.ComicTackingData.ComicTrackId.Share};
			// The position pairs the world index of the current comic with the level index from
			// its comic data, so the tracking event records where sharing happened.
			comicTrackingData.position = new Progress{world = world, level = level};

			comicSignal.Dispatch(comicTrackingData);

			shareService.ShareScreenshotWithRandomText("comic_share_text");

			managedViewEvent.Dispatch(_screenId + "!Close");
		}

		private void Replay()
		{
			// The close request goes out before the restart signal, and Quit below keeps the same
			// order.
			managedViewEvent.Dispatch(_screenId + "!Close");
			restartComic.Dispatch();
		}

		private void Quit()
		{
			managedViewEvent.Dispatch(_screenId + "!Close");
			quitComic.Dispatch();
		}
	}
}
