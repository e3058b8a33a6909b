/*
 * Handles the app returning from the background. It pauses the game with automatic UI transitions
 * off, starts the background syncs and scheduled tasks, and handles pending deep links. It then
 * dispatches a user sync and a config sync. The game resumes only after both have called back, in
 * either order.
 */
namespace Alsanor.Futurama
{
    public class AwakeFromBackground : strange.extensions.command.impl.Command
    {
        [Inject]
        public IUIFlow uiFlow { get; set; }

        [Inject]
        public SyncUserSignal syncUser { get; set; }
        [Inject]
        public SyncConfigSignal syncConfig { get; set; }
        [Inject]
        public PauseGameSignal pauseGame { get; set; }
        [Inject]
        public ResumeGameSignal resumeGame { get; set; }

        [Inject]
        public ICommandBucketService commandBucketService { get; set; }
        [Inject]
        public ITwitcherFeedDataService twitcherFeedDataService { get; set; }
        [Inject]
        public UpdateFakeFriendsProgressSignal updateFakeFriendsProgress { get; set; }
        [Inject]
        public ScheduleDailyTwitchSignal scheduleDailyTwitch { get; set; }
		[Inject]
		public HandleDeepLinkSignal handleDeepLinkSignal { get; set; }
        [Inject]
        public CheckUnlimitedBoostSignal checkUnlimitedBoost { get; set; }
        [Inject]
        public CheckUnlimitedLivesSignal checkUnlimitedLives { get; set; }

        public override void Execute()
        {
            ScreenOrientationService.SetupScreenOrientation();
            // Turned back on only inside the second sync callback to run.
            uiFlow.autoTransitionsEnabled = false;
            pauseGame.Dispatch();
            commandBucketService.Sync();
            updateFakeFriendsProgress.Dispatch(false);
            twitcherFeedDataService.SaveAndSync();
            scheduleDailyTwitch.Dispatch();
			handleDeepLinkSignal.Dispatch();


            // These two flags form a join: the first callback sets its own flag, and the second
            // sees the other's flag, re-enables transitions and resumes the game.
            bool syncUserSuccess = false;
            bool syncConfigSuccess = false;
            // The sync callbacks use these locals rather than the injected properties.
            var localResumeGame = resumeGame;
            var localUiFlow = uiFlow;
            var localCheckUnlimitedLives = checkUnlimitedLives;
            var localCheckBoosts = checkUnlimitedBoost;

            syncUser.Dispatch(2f, () =>
                {
                    if(syncConfigSuccess)
                    {
                        localUiFlow.autoTransitionsEnabled = true;
                        localResumeGame.Dispatch();
                    }
                    else
                    {
                        syncUserSuccess = true;
                    }
                    // Runs on every user-sync callback, whether or not the config sync has
                    // finished.
                    localCheckUnlimitedLives.Dispatch();
                    localCheckBoosts.Dispatch();
                });

            syncConfig.Dispatch(2f, () =>
                {
                    if(syncUserSuccess)
                    {
                        localUiFlow.autoTransitionsEnabled = true;
                        localResumeGame.Dispatch();
                    }
                    else
                    {
                        syncConfigSuccess = true;
                    }
                });
        }
    }
}
