/*
 * Chooses what follows once a move's resolution reaches this phase, taking one of four branches in
 * priority order. The order is an ongoing viral spread, then a pending climber spawn, then pregame
 * boosts still waiting while the round is in Init, and otherwise the routine end-of-move effects.
 * The spread and climber branches dispatch their work and then enter RenderResultingBoard. The
 * boost branch enters no phase here and leaves the flow to the boost handling.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class HandlePostMovePhase4 : Command
	{
		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		[Inject]
		public IViralSpread viralSpread { get; set; }

		[Inject]
		public HandleViralSpreadingSignal handleViralSpreading { get; set; }

		[Inject]
		public IFindPossibleMovesHelper findPossibleMoves { get; set; }

		[Inject]
		public CheckForViralSpreadingSignal checkForViralSpreading { get; set; }

		[Inject]
		public InitInputSignal initInput { get; set; }

		[Inject]
		public HandleLossSignal handleLoss { get; set; }

		[Inject]
		public ReactivateMagnetsSignal reactivateMagnets { get; set; }

		[Inject]
		public RotateCannonsSignal rotateCannons { get; set; }

		[Inject]
		public EnterReceivingInputSignal enterReceivingInput { get; set; }

		[Inject]
		public ReshuffleGemsSignal reshuffleGems { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public ICompanion companion { get; set; }

		[Inject]
		public GetCompanionTargetsSignal getCompanionTargets { get; set; }

		[Inject]
		public EnterRenderRefillingSignal enterRenderRefilling { get; set; }

		[Inject]
		public IPregameBoost pregameBoost { get; set; }

		[Inject]
		public HandlePregameBoostsSignal handlePregameBoostsSignal { get; set; }

		[Inject]
		public ExecuteBossMoveSignal executeBossMove { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public UpdateBossBattleUISignal updateBossBattleUI { get; set; }

		[Inject]
		public IGameMessage gameMessage { get; set; }

		[Inject]
		public ShowGameMessageSignal showGameMessage { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public AddScoreTextsSignal addScoreTexts { get; set; }

		[Inject]
		public HandleSpawnClimberSignal handleSpawnClimber { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public IClimber climber { get; set; }

		[Inject]
		public HandleEndOfMoveSignal handleEndOfMove { get; set; }

		public override void Execute()
		{
			// Because of this order, when a spread and a climber spawn are both pending, only the
			// spread is handled on this run.
			if (viralSpread.isSpreading)
			{
				handleViralSpreading.Dispatch();
				phases.Enter(PhaseType.RenderResultingBoard);
			}
			else if (climber.shouldSpawn)
			{
				handleSpawnClimber.Dispatch();
				phases.Enter(PhaseType.RenderResultingBoard);
			}
			else if (round.gameMode == GameMode.Init && pregameBoost.activatedBoosts.Count > 0)
			{
				handlePregameBoostsSignal.Dispatch();
			}
			else
			{
				// In the fallback branch, score texts, magnet reactivation and cannon rotation are
				// dispatched before the phase moves on to PostMoveActions4.
				addScoreTexts.Dispatch();
				reactivateMagnets.Dispatch();
				rotateCannons.Dispatch();
				phases.Enter(PhaseType.PostMoveActions4);
			}
		}
	}
}
