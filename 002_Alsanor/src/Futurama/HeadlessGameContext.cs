/*
 * Context for a headless game round. Its async init first runs the game bindings: models,
 * commands, cross-context links, signals and mediators. It then binds the init commands that build
 * the round, phases, board, neighbour map, items, colours, connections, conveyor, boosts,
 * objectives, difficulty modifiers, companion, game and boss battle.
 */
namespace Alsanor.Futurama
{
    public class HeadlessGameContext : FuturamaContext, IHeadlessFuturamaContext
    {
        public HeadlessGameContext(IContextView view) : base(view)
        {
        }

        protected override void BindAsyncInitCommands()
        {
            BindAsyncInitContextSignal()
                .To<BindGameModels>()
                .To<BindGameCommands>()
                .To<BindCrossContextToGame>()
                .To<BindGameSignals>()
                .To<BindGameMediators>()
                .To<InitRound>()
                .To<InitGamePhases>()
                .To<InitBoard>()
                .To<InitNeighborMap>()
                .To<InitAllBoardItems>()
                .To<InitRandomColors>()
                .To<InitConnections>()
                .To<InitConveyor>()
                .To<InitBoostInfo>()
                .To<InitObjectives>()
                .To<InitAdaptiveDifficultyModifiers>()
                .To<InitCompanion>()
                .To<InitGame>()
                .To<InitBossBattle>();
        }

        protected override void BindSyncInitCommands()
        {
            BindSyncInitContextSignal();
        }

        /// <summary>
        /// Exposes the protected commandBinder through the headless context interface.
        /// </summary>
        strange.extensions.command.api.ICommandBinder IHeadlessFuturamaContext.commandBinder
        {
            get { return commandBinder; }
        }
    }
}
