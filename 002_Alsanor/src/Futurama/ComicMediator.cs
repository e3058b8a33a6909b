using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using strange.extensions.signal.api;
using System.Diagnostics;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Drives one story comic that may span several parts, keeping part index, step count,
    /// shortened steps, watch time and recent tap times for the comic shown.
    /// </summary>
    public class ComicMediator : ManagedMediator<IComicView>
    {
        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public TrackFunnelSignal trackFunnel { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public TrackComicSignal trackComic { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public QuitComicSignal quitComic { get; set; }

        [Inject]
        public RestartComicSignal restartComic { get; set; }

        private float _animationDuration;
        private int _stepCount;
        private Stopwatch _watchTimer;
        private List<int> _shortenedSteps;
        private int _currentComicPart;
        private bool _comicFinished;
        private bool _showContextMenu;

        private List<float> _tapTimeHistory = new List<float>();

        protected override void WireUp()
        {
            view.onComicLoaded += OnComicLoaded;
            view.onComicFinished += OnComicFinished;
            view.onNextStep += OnNextStep;
            view.onContextMenu += OnContextMenu;
            view.onOutAnimation += OnOutAnimation;
            quitComic.AddListener(OnQuitComic);
            restartComic.AddListener(OnRestartComic);

            // Init runs after the handlers are attached, so events the view raises while starting
            // the comic reach them.
            Init();
        }

        protected override void TearDown()
        {
            view.onComicLoaded -= OnComicLoaded;
            view.onComicFinished -= OnComicFinished;
            view.onNextStep -= OnNextStep;
            view.onContextMenu -= OnContextMenu;
            view.onOutAnimation -= OnOutAnimation;
            quitComic.RemoveListener(OnQuitComic);
            restartComic.RemoveListener(OnRestartComic);
        }

        private void Init()
        {
            _comicFinished = false;

            if (Log.Assert(uiState.comic.comicData != null, "COMIC SCREEN CALLED WITHOUT VALID COMIC DATA"))
            {
                string comicPath = uiState.comic.comicData.GetResourcePaths()[0];
                // The context menu is hidden only on the first level of the first world.
                _showContextMenu = levelDataProvider.currentWorldIndex != 0 || levelDataProvider.currentLevelIndex != 0;

                view.StartComic(comicPath, _showContextMenu);
                _tapTimeHistory.Clear();
            }
        }

        protected override void OnBackButtonPressed()
        {
            IfAcceptingInput(view.OnBackbuttonPressed);
        }

        protected override void OnHide()
        {
            view.Cleanup();

            base.OnHide();
        }

        private void OnComicLoaded(float animationDuration, int stepCount)
        {
            // Closes the loading screen opened before a part is started. Each load resets the
            // shortened steps, and tracking restarts the watch timer.
            loadingScreenService.FinishLoading();
            _animationDuration = animationDuration;
            _stepCount = stepCount;
            _shortenedSteps = new List<int>();

            TrackComicStarted(uiState.comic.comicData, animationDuration, stepCount);
        }

        private void OnOutAnimation()
        {
            // Once the out animation starts, reader detection no longer runs for further taps.
            _comicFinished = true;
        }

        private void OnComicFinished(bool skipped)
        {
            _comicFinished = true;

            // A skipped comic never plays its remaining parts.
            if (!skipped && ShouldStartNextComicPart())
            {
                _currentComicPart++;

                loadingScreenService.StartLoading(() =>
                    {
                        view.Cleanup();

                        bool showContextMenu = levelDataProvider.currentWorldIndex != 0 || levelDataProvider.currentLevelIndex != 0;
                        view.StartComic(uiState.comic.comicData.GetResourcePaths()[_currentComicPart], showContextMenu);
                    }
                );
            }
            else
            {
                // After the first level is won in hard mode, the disable-story popup is shown once
                // instead of finishing. The flag tells the later quit to pass skipped as false.
                if (uiState.comic.worldIndex == 0 && uiState.comic.comicData.levelIndex == 0 && uiState.comic.comicData.displayTime == Comic.DisplayTime.LevelWon &&
                    user.hardModeActive && !user.progressMarkers.IsSetInHardMode(user.GetCurrentHardMode(), "DisStoryPop"))
                {
                    uiState.comic.closeAfterDisableStoryPopup = true;
                    managedViewEvent.Dispatch("!ShowDisableStory");
                }
                else if (uiState.comic.cleanup)
                {
                    loadingScreenService.StartLoading(() =>
                        {
                            view.Cleanup();
                            FinishComic(skipped);
                        }
                    );
                }
                else
                {
                    FinishComic(skipped);
                }
            }
        }

        private bool ShouldStartNextComicPart()
        {
            // With 3 parts, part index 2 is the last: 2 + 1 < 3 is false.
            return _currentComicPart + 1 < uiState.comic.comicData.parts;
        }

        private void FinishComic(bool skipped)
        {
            UpdateProgressMarkerAndUserData();
            TrackComicFinished(uiState.comic.comicData, skipped);

            // The callback runs only after the comic is recorded, the save is dispatched and the
            // end is tracked.
            uiState.comic.callback();
        }

        private void UpdateProgressMarkerAndUserData()
        {
            // The comic is recorded at most once per hard mode and world, but the save is
            // dispatched every time.
            if (!user.progressMarkers.IsComicSet(user.GetCurrentHardMode(), levelDataProvider.currentWorldIndex, uiState.comic.comicData))
            {
                user.progressMarkers.AddComic(user.GetCurrentHardMode(), levelDataProvider.currentWorldIndex, uiState.comic.comicData);
            }

            saveUser.Dispatch(false);
        }

        private void OnNextStep(float previousProgress, int stepIndex)
        {
            if (IsAcceptingInput())
            {
                // Steps beyond the known count skip tracking but still advance.
                if (stepIndex <= _stepCount)
                {
                    TrackFunnelStep(uiState.comic.comicData, stepIndex);
                }
                else
                {
                    Log.WarningFormat("COMIC: INVALID STEP INDEX {0} FOR STEP COUNT {1} - SKIPPED TRACKING", stepIndex, _stepCount);
                }

                // A progress below 1 means the step was cut short. Each index is recorded once.
                if (previousProgress < 1.0f && !_shortenedSteps.Contains(stepIndex))
                {
                    _shortenedSteps.Add(stepIndex);
                }

                bool isReader = false;
                // Only comics started from the game, above the minimum level and before the popup
                // was ever shown, are checked for rapid tapping.
                if (!_comicFinished && !user.progressMarkers.IsSetInHardMode(user.GetCurrentHardMode(), "DisStoryPop") && uiState.comic.source == UIState.Comic.Source.Game
                    && levelDataProvider.currentLevelProgress.ToIntIgnoringHardMode() >= settings.readerDetection.minLevel)
                {
                    isReader = DetectReader();
                }

                // When the popup is shown, the comic stays on the current step.
                if (!isReader)
                {
                    view.StartNextStep();
                }
            }
        }

        private bool DetectReader()
        {
            bool showReaderPopup = false;

            _tapTimeHistory.Add(Time.time);

            // Keeps only the newest tapCount tap times.
            if (_tapTimeHistory.Count > settings.readerDetection.tapCount)
            {
                _tapTimeHistory.RemoveRange(0, _tapTimeHistory.Count - settings.readerDetection.tapCount);
            }

            if (_tapTimeHistory.Count == settings.readerDetection.tapCount)
            {
                // With 4 taps at 10.0, 10.3, 10.6 and 10.9 seconds, the average delay is 0.9 / 3 =
                // 0.3 seconds.
                float averageTapDelay = (_tapTimeHistory[_tapTimeHistory.Count - 1] - _tapTimeHistory[0]) / (_tapTimeHistory.Count - 1);
                if (averageTapDelay <= settings.readerDetection.tapDelayThreshold)
                {
                    managedViewEvent.Dispatch("!ShowDisableStory");
                    showReaderPopup = true;
                }
            }

            return showReaderPopup;
        }

        private void TrackComicStarted(Comic comic, float animationDuration, int stepCount)
        {
            int worldIndex = uiState.comic.worldIndex;
            int levelIndex = comic.levelIndex;

            trackComic.Dispatch(new TrackingCall.ComicTackingData()
            {
                trackId = TrackingCall.ComicTackingData.ComicTrackId.Start,
                position = new Progress() { world = worldIndex, level = levelIndex },
                shortenedSteps = _shortenedSteps,
                animationDuration = animationDuration,
                watchDuration = 0,
                stepCount = stepCount,
                source = uiState.comic.source
            });

            // Funnel ids for level 3: Pre start 290 and end 295. Post start 360 and end 365.
            if (comic.displayTime == Comic.DisplayTime.LevelStart)
            {
                TrackFunnel("Pre", "start", (level) => level * 100 - 10);
            }
            else
            {
                TrackFunnel("Post", "start", (level) => level * 100 + 60);
            }

            _watchTimer = new Stopwatch();
            _watchTimer.Start();
        }

        private void TrackComicFinished(Comic comic, bool skipped)
        {
            _watchTimer.Stop();

            float watchDuration = (float)_watchTimer.Elapsed.TotalSeconds;
            int worldIndex = uiState.comic.worldIndex;
            int levelIndex = comic.levelIndex;

            trackComic.Dispatch(new TrackingCall.ComicTackingData()
            {
                trackId = TrackingCall.ComicTackingData.ComicTrackId.End,
                position = new Progress() { world = worldIndex, level = levelIndex },
                shortenedSteps = _shortenedSteps,
                animationDuration = _animationDuration,
                watchDuration = watchDuration,
                stepCount = _stepCount
            });

            if (comic.displayTime == Comic.DisplayTime.LevelStart)
            {
                TrackFunnel("Pre", "end", (level) => level * 100 - 5);
            }
            else
            {
                TrackFunnel("Post", "end", (level) => level * 100 + 65);
            }
        }

        private void TrackFunnelStep(Comic comic, int stepIndex)
        {
            // Only steps below 6 are tracked, which keeps step ids below the end id. For level 3,
            // Pre step_5 is 294 and Post step_5 is 364.
            if (stepIndex < 6)
            {
                if (comic.displayTime == Comic.DisplayTime.LevelStart)
                {
                    TrackFunnel("Pre", "step_" + stepIndex, (level) => level * 100 - 9 + stepIndex - 2);
                }
                else
                {
                    TrackFunnel("Post", "step_" + stepIndex, (level) => level * 100 + 61 + stepIndex - 2);
                }
            }
        }

        private void TrackFunnel(string prefix, string postfix, Func<int, int> levelToId)
        {
            // Funnel events go out only for comics started from the game. The level here includes
            // hard mode, unlike the reader check.
            if (uiState.comic.source == UIState.Comic.Source.Game)
            {
                int level = levelDataProvider.currentLevelProgress.ToInt();
                int id = levelToId(level);
                // For example "PreComic_3_step_2".
                string name = prefix + "Comic_" + level + "_" + postfix;
                trackFunnel.Dispatch(id, name);
            }
        }

        #region ContextMenu
        private void OnContextMenu()
        {
            if (_showContextMenu)
            {               
                managedViewEvent.Dispatch("!ContextMenu");
            }         
        }

        private void OnRestartComic()
        {
            view.RestartComic();
        }

        private void OnQuitComic()
        {
            // Quitting counts as a skip unless the comic was left open for the disable-story
            // popup.
            OnComicFinished(!uiState.comic.closeAfterDisableStoryPopup);
        }
        #endregion
    }
}
