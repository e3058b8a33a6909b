/*
 * Runs the end-of-content screen. When the screen is shown, it ends the loading screen and fills
 * the view with either a countdown to the next release or an active retry button, plus the next
 * released level's character and world background. The view's close, timer-finished and retry
 * events come back here. Retry saves the user, waits four seconds, then either moves on to the new
 * level or refreshes the screen. RefreshView must run before OnTimerFinished or GoToNewLevel,
 * because it sets _releaseInfo, which both of them read.
 */
using System;
using strange.extensions.mediation.impl;

namespace Alsanor.Futurama
{
	public class EndOfContentMediator : ManagedMediator<IEndOfContentView>
	{
		[Inject]
		public ILoadingScreenService loadingScreenService { get; set; }

		[Inject]
		public ITimeService timeService { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set; }

		[Inject]
		public IUser user { get; set; }


		/// <summary>
		/// Set by RefreshView from the next release. It stays null when there is none, yet
		/// OnTimerFinished and GoToNewLevel dereference it.
		/// </summary>
		private Settings.ReleaseDates.LevelRelease _releaseInfo;
		/// <summary>
		/// True only between WireUp and TearDown, so the delayed retry callback can tell whether
		/// the view is still wired.
		/// </summary>
		private bool _active;

		protected override void WireUp()
		{
			view.onClose += OnClose;
			view.onTimerFinished += OnTimerFinished;
			view.onRetry += OnRetry;
			_active = true;
		}

		protected override void TearDown()
		{
			view.onClose -= OnClose;
			view.onTimerFinished -= OnTimerFinished;
			view.onRetry -= OnRetry;
			_active = false;
		}

		protected override void OnShow()
		{
			base.OnShow();

			loadingScreenService.FinishLoading();

			RefreshView();
		}

		public override void RefreshView()
		{
			// The button stays Inactive while a countdown is shown. It only becomes Active when
			// time is unvalidated or the release is not in the future.
			EndOfContentView.RetryButtonState retryButtonState = EndOfContentView.RetryButtonState.Inactive;

			view.titleText = localizationService.GetText("ui_end_of_content_title");
			view.lowerCaptionText = string.Empty;
			view.retryButtonText = localizationService.GetText("button_retry");
			view.noCountdownCaptionText = localizationService.GetText("ui_end_of_content_offline_caption");

			_releaseInfo = settings.releaseDates.GetNextReleaseInfo();
			if (_releaseInfo != null)
			{
				// The countdown needs a validated clock and a release still ahead of
				// currentMinTime. Otherwise the player can only retry.
				if (timeService.isTimeValidated && timeService.currentMinTime < _releaseInfo.releaseDate)
				{
					view.lowerCaptionText = localizationService.GetText("ui_end_of_content_lower_caption");
					view.countdownCaptionText = localizationService.GetText("ui_end_of_content_countdown_caption");
					view.daysLabelText = localizationService.GetText("ui_countdown_label_days");
					view.hoursLabelText = localizationService.GetText("ui_countdown_label_hours");
					view.minutesLabelText = localizationService.GetText("ui_countdown_label_minutes");
					view.secondsLabelText = localizationService.GetText("ui_countdown_label_seconds");
					// One minute is added so the view reaches zero after the release date.
					// Example: release 12:00:00 and now 11:58:30 gives 1:30 + 1:00 = 2:30 on
					// screen.
					TimeSpan countdown = _releaseInfo.releaseDate - timeService.currentMinTime + TimeSpan.FromMinutes(1.0f);

					view.SetCountdown(countdown);
				}
				else
				{
					retryButtonState = EndOfContentView.RetryButtonState.Active;
				}

				int level = _releaseInfo.level.level;
				// The release stores a world index, which the worlds list turns into the name used
				// for config lookup and background.
				string world = levelDataProvider.worlds[_releaseInfo.level.world];
				// Level 0 marks the first level of a new world. GoToNewLevel uses the same test to
				// pick the intro flight.
				bool newWorld = _releaseInfo.level.level == 0;

				ILevel levelConfig = levelDataProvider.GetLevelFromConfig(world, level);
				view.SetCharacter(levelConfig.characterId.ToString().ToLower(), newWorld);
				view.SetWorldBackground(world, newWorld);

				view.SetRetryButtonState(retryButtonState);
			}
			else
			{
				Log.Warning("NO RELEASE INFO FOUND!");
			}
		}

		private void OnClose()
		{
			var managedViewEventSignal = managedViewEvent;
			IfAcceptingInput(delegate
			{
				loadingScreenService.StartLoading(() => {
					managedViewEventSignal.Dispatch("!Close");
				});
			});
		}

		private void OnRetry()
		{
			if (!IsAcceptingInput())
			{
				return;
			}

			_viewState = UIFlow.ViewState.Background; // to prevent someone fiddling around in the server-downtime screen.
			view.SetRetryButtonState(EndOfContentView.RetryButtonState.Retrying);

			// The services and the current release info are copied into locals so the delayed
			// callback uses the release that was current when retry was tapped. This holds even if
			// RefreshView replaces the field meanwhile.
			var _timeService = timeService;
			var _settings = settings;
			var _releaseInfo = this._releaseInfo;

			saveUser.Dispatch(false);
			// After four seconds the input state and button are restored, but only if the mediator
			// is still wired.
			delayedExecution.Dispatch(4.0f, delegate ()
			{
				if (!_active)
				{
					return;
				}

				_viewState = UIFlow.ViewState.Active;
				view.SetRetryButtonState(EndOfContentView.RetryButtonState.Active);

				bool isTimeValidated = _timeService.isTimeValidated;
				bool hasReleaseDatePassed = _settings.releaseDates.HasReleaseDatePassed(_releaseInfo.releaseDate);
				// There are three outcomes. Validated and passed goes to the new level. Validated
				// but not passed redraws via RefreshView. Unvalidated only re-enables the button.
				if (isTimeValidated == true && hasReleaseDatePassed == true)
				{
					GoToNewLevel();
				}
				else if (isTimeValidated == true)
				{
					RefreshView();
				}

			});

		}

		private void OnTimerFinished()
		{
			// Called when the view's countdown reaches zero. If the release has still not passed
			// by the settings' check, the screen closes instead.
			if (settings.releaseDates.HasReleaseDatePassed(_releaseInfo.releaseDate))
			{
				GoToNewLevel();
			}
			else
			{
				Log.Warning("COUNTDOWN RUN OUT BEFORE THE ACTUAL RELEASE TIME!");
				OnClose();
			}
		}


		/// <summary>
		/// Points the level data provider at the released level and rigs the world map to fly there
		/// and autostart it. "!AdvanceAvatar" is dispatched once the loading screen starts.
		/// </summary>
		private void GoToNewLevel()
		{
			bool newWorld = _releaseInfo.level.level == 0;

			// rig the WorldMap UI to fly to the next position and autostart
			levelDataProvider.SetCurrentWorld(_releaseInfo.level.world);
			levelDataProvider.SetCurrentLevel(_releaseInfo.level.level);
			levelDataProvider.SetHardMode(user.GetCurrentHardMode());

			uiState.worldMap.Reset();
			uiState.worldMap.autostartNextLevel = true;
			// A new world (level 0) plays the intro flight; any other level plays a single hop.
			uiState.worldMap.flightAnimation = newWorld ? WorldMapView.FlightAnimation.Intro : WorldMapView.FlightAnimation.Single;
			uiState.worldMap.animateLevelWonIndex = -1; // nothing new was won

			var managedViewEventSignal = managedViewEvent;
			loadingScreenService.StartLoading(() => {
				managedViewEventSignal.Dispatch("!AdvanceAvatar");
			});
		}

	}
}
