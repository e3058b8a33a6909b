/*
 * Copies the user's highest world and level into the fake-friend progress that
 * GetFakeFriendsProgressData replays. This happens only when forced or after more than 3600
 * seconds in the background, so otherwise the simulated friends stay where they were.
 */
using strange.extensions.command.impl;

namespace Alsanor.Solvovio
{
    public class UpdateFakeFriendsProgress : Command
    {
        const int REQUIRED_BACKGROUND_TIME_FOR_UPDATE = 3600;

        public UpdateFakeFriendsProgress() {}

        [Inject]
        public bool forced {get; set;}

        [Inject]
        public IFakeFriends fakeFriends {get; set;}

        [Inject]
        public IUser user {get; set;}

        [Inject]
        public ILifeCycleService lifeCycleService {get; set;}

        public override void Execute()
        {
            if (forced || lifeCycleService.lastBackgroundDurationSeconds > REQUIRED_BACKGROUND_TIME_FOR_UPDATE)
            {
                fakeFriends.worldLevelProgress.world = user.highestWorldIndex;
                fakeFriends.worldLevelProgress.level = user.highestLevelIndex;
            }
        }
    }
}
