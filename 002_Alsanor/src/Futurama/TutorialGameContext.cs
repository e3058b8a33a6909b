namespace Alsanor.Futurama
{
	/// <summary>
	/// The game context of a tutorial round: the same start as GameContext, under a
	/// TutorialGameContextView.
	/// </summary>
	public class TutorialGameContext : FuturamaContext
	{
		public TutorialGameContext(IContextView view) : base(view)
		{
		}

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
