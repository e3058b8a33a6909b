/*
 * Binds each game signal to the command or command chain that handles it when this command runs.
 * Each signal instance it binds is also added to the injected cross-context signal cache.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class BindCrossContextToGame : Command
    {
        [Inject]
        public ICrossContextSignalCache crossContextSignalCache { get; set; }

        public override void Execute()
        {
            BindCommand<FrameUpdateSignal, ExecuteFrameUpdate>();
            BindCommand<StartGameSignal, StartGame>();
            BindCommand<ResumeGameSignal, ResumeGame>();
            BindCommand<CancelGameSignal, CancelGame>();
            BindCommand<RemoveGameSignal, RemoveGame>();
            BindCommand<PauseGameSignal, PauseGame>();
            BindCommand<AddMovesSignal, AddMoves>();
            BindCommand<AdvanceTutorialSignal, AdvanceTutorial>();
            BindCommand<AddHealthSignal, AddHealth>();
            BindCommand<ClearFinishedClimbersSignal, ClearFinishedClimbers>();
            BindCommand<StartLastHurrahSignal, LastHurrahHandleItemPlacing>();
            BindCommand<CalculateObjectiveHitpointsSignal, CalculateObjectiveHitpoints>();
            BindCommand<HideBoardSignal, HideBoard>();
            // ShowBoardSignal runs two commands: PreparePregameBoosts first, then ShowBoard.
            // InSequence makes the second command wait until the first one finishes.
            BindCommand<ShowBoardSignal, PreparePregameBoosts>().To<ShowBoard>().InSequence();
            BindCommand<GameLoadedSignal, GameLoaded>();
            BindCommand<InitGameUISignal, InitGameUI>();
            BindCommand<InitBossBattleUISignal, InitBossBattleUI>();
        }

        /// <summary>
        /// Returns the binding so the caller can chain more commands onto it, as the ShowBoard line
        /// does. The signal instance is taken from the injection binder and stored in the cache on
        /// every call.
        /// </summary>
        private ICommandBinding BindCommand<TSignal, TCommand>()
            where TSignal : BaseSignal
            where TCommand : Command
        {
            var binding = commandBinder.Bind<TSignal>()
                .To<TCommand>();
            var signal = injectionBinder.GetInstance<TSignal>();
            crossContextSignalCache.signals.Add(signal);
            return binding;
        }
    }
}
