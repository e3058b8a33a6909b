/*
 * Decides how the next turn begins once the board has settled. It finds all possible moves and
 * records their unique count and a score in the round and user histories. When nothing can be
 * matched and a reshuffle is still allowed, it reshuffles once per round. Otherwise it starts the
 * next turn: it declares a loss if neither a move nor the companion is usable, enables input and
 * flushes any pending overlay message. It then alternates user and boss in boss levels and hands
 * control to whichever player is current.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class PrepareNextMove : Command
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

	public override void Execute()
		{
			List<PossibleMove> possibleMoves = new List<PossibleMove>();
			// Every board index is searched. The full list feeds the score and the no-move checks
			// below, while only the filtered unique moves are counted for the histories.
			findPossibleMoves.Execute(possibleMoves, board.allIndices, false, true);
			var count = findPossibleMoves.FilterUniquePossibleMoves(possibleMoves).Count;
			lastRoundStatistics.possibleMovesHistory.Add(count);
			user.AddMovesToHistory(count);

			var matchScore = PossibleMovesHelper.CalculateScore(possibleMoves);
			lastRoundStatistics.matchesScoreHistroy.Add(matchScore);

			// A reshuffle needs all three conditions: no moves, reshuffle enabled in settings, and
			// the round's single reshuffle still unused. StartGame re-arms canReshuffle for each
			// round.
			if (possibleMoves.Count == 0 && settings.smartRefill.reshuffleEnabled && round.canReshuffle)
			{
				reshuffleGems.Dispatch();
				round.canReshuffle = false;
				enterRenderRefilling.Dispatch();
				gameMessage.Set(GameMessageType.Reshuffle, 0);
				ShowAndFlushOverlayMessages();
			}
			else
			{
				// When there are no moves and no usable companion, a loss is dispatched. Input
				// setup and the turn handling below still run afterwards.
				if (possibleMoves.Count == 0 && !CanActivateCompanion())
				{
					handleLoss.Dispatch(LossReasonId.NoMovePossible);
				}

				initInput.Dispatch();
				ShowAndFlushOverlayMessages();
				// The switch uses the flag left by the previous pass, and the flag is then reset
				// from level.hasBoss. In a boss level, later turns therefore alternate user, boss,
				// user. Without a boss, the current player is not changed from then on.
				if (round.shouldSwitchPlayer)
				{
					round.currentPlayerType = round.currentPlayerType == PlayerTypeId.Boss ? PlayerTypeId.User : PlayerTypeId.Boss;
				}
				round.shouldSwitchPlayer = level.hasBoss;
				if (round.currentPlayerType == PlayerTypeId.User)
				{
					enterReceivingInput.Dispatch();
				}
				else
				{
					executeBossMove.Dispatch();
				}

				updateBossBattleUI.Dispatch();
				// Viral spreading is checked only on the user's turn.
				if (round.currentPlayerType == PlayerTypeId.User)
				{
					checkForViralSpreading.Dispatch();
				}
			}
		}

		/// <summary>
		/// The companion counts as usable only when it is Ready and the target query yields at
		/// least one index. The count is read right after Dispatch returns, so listeners must fill
		/// the scratch list during the dispatch.
		/// </summary>
		private bool CanActivateCompanion()
		{
			bool canActivateCompanion = companion.state == CompanionState.Ready;
			if (canActivateCompanion)
			{
				List<int> scratchIndices = new List<int>();
				getCompanionTargets.Dispatch(scratchIndices);
				canActivateCompanion = scratchIndices.Count > 0;
			}
			return canActivateCompanion;
		}

		/// <summary>
		/// Sets the companion message when it applies and shows any pending message on the user's
		/// turn. The message is reset in every case, so one set during a boss turn is discarded
		/// rather than shown later.
		/// </summary>
		private void ShowAndFlushOverlayMessages()
		{
			if (ShouldShowCompanionChargedMessage())
			{
				// Level 1 marks a companion that became Ready during this move, using the
				// previousState saved in InitMove. Level 0 marks one that was already Ready before
				// it.
				bool thisTurnChargedCompanion = companion.state == CompanionState.Ready && companion.previousState != CompanionState.Ready;
				gameMessage.Set(GameMessageType.Companion, thisTurnChargedCompanion ? 1 : 0);
			}

			if (gameMessage.type != GameMessageType.None && round.currentPlayerType == PlayerTypeId.User)
			{
				showGameMessage.Dispatch(gameMessage.type, gameMessage.messageLevel);
			}

			gameMessage.Reset();
		}

		private bool ShouldShowCompanionChargedMessage()
		{
			// Boss levels never show the companion-charged message.
			return !level.hasBoss && companion.state == CompanionState.Ready;
		}
	}
}
