/*
 * Connects the pause screen to game flow. WireUp subscribes to the view's button, sound toggle and
 * audio-cue events, and TearDown removes exactly the same handlers. Resume, quit and replay
 * dispatch game signals plus screen events. The sound toggles update the user's preferences, apply
 * them to audio and save the user to disk.
 */
namespace Alsanor.Futurama
{
    public class PauseMediator : ManagedMediator<IPauseView>
    {
        [Inject]
        public ResumeGameSignal resumeGame { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public IUserDataService userData { get; set; }

        [Inject]
        public RestartLevelSignal restartLevel { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public CancelGameSignal cancelGame { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        /// <summary>
        /// Seeds the toggles from the stored music and sound settings. Any handler added here must
        /// also be removed in TearDown.
        /// </summary>
        protected override void WireUp()
        {
            view.InitSound(user.hasMusic, user.hasSound);
            view.onResume += Resume;
            view.onQuit += Quit;
            view.onReplay += Replay;
            view.onSound += OnSoundChanged;
            view.playButtonSound += PlayButtonSound;
            view.playCloseSound += PlayCloseSound;
        }

        protected override void TearDown()
        {
            view.onResume -= Resume;
            view.onQuit -= Quit;
            view.onReplay -= Replay;
            view.onSound -= OnSoundChanged;
            view.playButtonSound -= PlayButtonSound;
            view.playCloseSound -= PlayCloseSound;
        }

        /// <summary>
        /// The back button acts as Resume, but only while IfAcceptingInput allows it.
        /// </summary>
        protected override void OnBackButtonPressed()
        {
            IfAcceptingInput(Resume);
        }

        /// <summary>
        /// The title is localized with the current level number, taken with hard mode ignored.
        /// </summary>
        public override void RefreshView()
        {
            var currentLevel = levelDataProvider.currentLevelProgress.ToIntIgnoringHardMode();
            view.pausedTitleText = localizationService.GetText("ui_pause_title", currentLevel);
        }

        protected override void OnShow()
        {
            base.OnShow();
            
            audioService.Play(AudioId.PauseMenuShow);
        }

        private void Resume()
        {
            uiState.lost.lossReason = LossReasonId.Quit;
            resumeGame.Dispatch();
            managedViewEvent.Dispatch(_screenId + "!Resume");
        }

        /// <summary>
        /// With at least one move made, the screen's own Quit event is raised. With zero moves the
        /// world map state is reset and the loading screen runs, dispatching ShowWorldMap once its
        /// callback fires.
        /// </summary>
        private void Quit()
        {
            uiState.lost.lossReason = LossReasonId.Quit;
            cancelGame.Dispatch();
            var eventSignal = managedViewEvent;
            if (lastRoundStatistics.moves > 0)
            {
                managedViewEvent.Dispatch(_screenId + "!Quit");
            }
            else
            {
                uiState.worldMap.Reset();
                loadingScreenService.StartLoading(
                    () => eventSignal.Dispatch("!ShowWorldMap"));
            }
        }

        private void Replay()
        {
            cancelGame.Dispatch();
            restartLevel.Dispatch(_screenId);
        }

        /// <summary>
        /// Any type other than "sound" is treated as music. Both flags are pushed to the audio
        /// service after the change, then the exported user is written to disk so the setting
        /// persists.
        /// </summary>
        private void OnSoundChanged(string type, bool isOn)
        {
            if (type == "sound")
            {
                user.hasSound = isOn;
            }
            else
            {
                user.hasMusic = isOn;
            }
            audioService.SetUserPreferences(user.hasMusic, user.hasSound);

            userData.WriteToDisk(user.ExportLocal());
        }

        private void PlayButtonSound()
        {
            audioService.Play(AudioId.NeutralButton);
        }

        private void PlayCloseSound()
        {
            audioService.Play(AudioId.PauseMenuHide);
        }
    }
}
