/*
 * Wraps up each player move outside last-hurrah mode. When boss-battle players exist, it applies
 * pending color-combo damage and refreshes the boss UI. It then requests objective progress,
 * notifies the companion, checks the win conditions and records round stats. Climbers that are no
 * longer climbing are dropped from the top list before the result is judged. HandleResult then
 * picks exactly one outcome: a win, a loss for one of three reasons, or the next move. In
 * last-hurrah mode it only prepares the next move.
 */
using strange.extensions.command.impl;
using Alsanor.Unity.Attributes;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class HandleEndOfMove : Command
    {
        [Inject]
        public BossBattleTriggerComboEffectSignal bossBattleTriggerComboEffect { get; set; }

        [Inject]
        public UpdateBossBattleUISignal updateBossBattleUI { get; set; }

        [Inject]
        public GetObjectiveProgressSignal getObjectiveProgress { get; set; }

        [Inject]
        public CheckWinningConditionsSignal checkWinningConditions { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public HandleWinSignal handleWin { get; set; }

        [Inject]
        public HandleLossSignal handleLoss { get; set; }

        [Inject]
        public UpdateRoundStatsSignal updateRoundStats { get; set; }

        [Inject]
        public MoveEndCompanionSignal moveEndCompanion { get; set; }

        [Inject]
        public IGameMessage gameMessage { get; set; }

        [Inject]
        public IBossBattle bossBattle { get; set; }

        [Inject]
        public IClimber climber { get; set; }

        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public PrepareNextMoveSignal prepareNextMove { get; set; }

        public override void Execute()
        {
            if (round.gameMode != GameMode.LastHurrah)
            {
                if (bossBattle.players != null)
                {
                    ApplyColorComboDamage();

                    updateBossBattleUI.Dispatch();
                }

                // The returned progress list is created here and not read afterwards.
                getObjectiveProgress.Dispatch(new ReturnValue<System.Collections.Generic.List<ObjectiveProgress>>());

                moveEndCompanion.Dispatch();

                ReturnValue<bool> isGameWon = new ReturnValue<bool>();
                checkWinningConditions.Dispatch(isGameWon);

                bool gameWon = isGameWon.value;
                updateRoundStats.Dispatch(gameWon);

                bool forceNextMove = false;
                // Runs before HandleResult so that climbers that have stopped climbing cannot
                // trigger a ClimberReachedTop loss.
                ValidateClimbersAtTop();
                HandleResult(gameWon, forceNextMove);
            }
            else
            {
                prepareNextMove.Dispatch();
            }
        }

        private void ApplyColorComboDamage()
        {
            if (bossBattle.players[round.currentPlayerType].colorComboActivate)
            {
                // The combo damages the opponent of the current player: a boss combo hurts the
                // user, and any other current player hurts the boss.
                PlayerTypeId typeToDamage = round.currentPlayerType == PlayerTypeId.Boss ?
                                                PlayerTypeId.User : PlayerTypeId.Boss;
                bossBattle.players[typeToDamage].damage += settings.colorComboAttackValue;
                bossBattleTriggerComboEffect.Dispatch(round.currentPlayerType);
            }

            // Every player's combo flag is cleared after each move, whether or not damage was
            // dealt.
            foreach (BossBattle.Player player in bossBattle.players.Values)
            {
                player.colorComboActivate = false;
            }
        }

        private void HandleResult(bool isGameWon, bool forceNextMove)
        {
            // The checks run in priority order, so a win on the final move beats running out of
            // moves. After that, moves are checked before climbers, and climbers before boss
            // hitpoints.
            if (isGameWon)
            {
                handleWin.Dispatch();
            }
            else if (PlayerOutOfMoves() && !forceNextMove)
            {
                handleLoss.Dispatch(LossReasonId.OutOfMoves);
            }
            else if (climber.climbersReachedTop.Count > 0 && !forceNextMove)
            {
                handleLoss.Dispatch(LossReasonId.ClimberReachedTop);
            }
            else if (level.hasBoss && !bossBattle.players[PlayerTypeId.User].isAlive)
            {
                handleLoss.Dispatch(LossReasonId.OutOfHitpoints);
            }
            else
            {
                HandleCascadeScoreMessage();
                prepareNextMove.Dispatch();
            }
        }

        private bool PlayerOutOfMoves()
        {
            // Levels with maxMoves of 0 never lose on moves. Otherwise the limit is
            // round.maxMoves, which AddMoves can raise.
            return level.maxMoves > 0 && round.moves >= round.maxMoves;
        }

        private void HandleCascadeScoreMessage()
        {
            int cascadeNumber = round.cascades;
            if (cascadeNumber >= settings.cascadeMessageThreshold)
            {
                // A roll below the configured probability shows a celebration; otherwise a cascade
                // message is shown.
                bool showCelebrationOnCascade = SeededRandom.NextInt(100) <
                                                settings.probabilityForCharacterCelebrationOnCascade;
                if (showCelebrationOnCascade)
                {
                    gameMessage.Set(GameMessageType.Celebration, 0);
                }
                else
                {
                    gameMessage.Set(GameMessageType.Cascade, 0);
                }
            }

            // Reset only on the path that continues to the next move, once the message decision is
            // made.
            round.cascades = 0;
        }

        private void ValidateClimbersAtTop()
        {
            // Walks backwards so that RemoveAt does not skip entries.
            for (int i = climber.climbersReachedTop.Count - 1; i >= 0; --i)
            {
                var c = climber.climbersReachedTop[i];
                if (!c.HasComponent(CId.Climbing))
                {
                    climber.climbersReachedTop.RemoveAt(i);
                }
            }
        }
    }
}
