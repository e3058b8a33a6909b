/*
 * Binds the game context's start-up commands in two chains. The async chain binds models,
 * commands, signals and mediators before building the round, phases, board and items. The sync
 * chain links the cross context and sets up boosts, objectives, difficulty, companion, game and
 * boss battle.
 */
using UnityEngine;
using Alsanor.Futurama.Model;

namespace Alsanor.Futurama {

	public class GameContext : FuturamaContext
	{

		public GameContext(IContextView view) : base(view) {}

		protected override void BindAsyncInitCommands()
		{
            BindAsyncInitContextSignal()
            .To<BindGameModels>()
			.To<BindGameCommands>()
			.To<BindGameSignals>()
			.To<BindGameMediators>()
			.To<InitRound>()
			.To<InitGamePhases>()
			.To<InitBoard>()
			.To<InitNeighborMap>()
			.To<InitAllBoardItems>()
			.To<InitRandomColors>()
			.To<InitConnections>()
			.To<InitConveyor>();
		}

		protected override void BindSyncInitCommands()
		{
            BindSyncInitContextSignal()
			.To<BindCrossContextToGame>()
			.To<InitBoostInfo>()
			.To<InitObjectives>()
			.To<InitAdaptiveDifficultyModifiers>()
			.To<InitCompanion>()
			.To<InitGame>()
			.To<InitBossBattle>();
		}

	}
}
