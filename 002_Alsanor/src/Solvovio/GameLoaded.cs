/*
 * Closes the loading screen once the game is set up and then dispatches "!GameLoaded" on the
 * managed view event signal, except on the first level of the first world.
 */
using strange.extensions.command.impl;

namespace Alsanor.Solvovio
{
    public class GameLoaded : Command
    {
        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }
        [Inject] 
        public ILoadingScreenService loadingScreenService { get; set; }
        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        public override void Execute()
        {
            // When both the world index and the level index are 0, the method returns early, so
            // neither FinishLoading nor the event happens here.
            if (levelDataProvider.currentLevelIndex == 0 && levelDataProvider.currentWorldIndex == 0)
            {
                return;
            }

            // The lambda captures this local, so the callback dispatches on the signal read now
            // rather than reading the property when it fires.
            var finishedEvent = managedViewEvent;
            loadingScreenService.FinishLoading(() => finishedEvent.Dispatch("!GameLoaded"), 1f);
        }
    }
}
