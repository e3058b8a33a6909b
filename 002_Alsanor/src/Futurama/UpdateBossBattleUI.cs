/*
 * On boss levels, dispatches a new BossBattleProgress with the current player, the scored
 * objective, and user and boss PlayerData built from players, color combo, characters and world.
 * Unlike InitBossBattleUI, it passes null instead of a turn text.
 */
using Alsanor.Futurama.Model;
using Alsanor.Futurama.Model.Cross;
using Alsanor.Futurama.Model.Game;

namespace Alsanor.Futurama
{

    public class UpdateBossBattleUI : strange.extensions.command.impl.Command
    {

        [Inject] public ObjectiveScored objectiveScored { get; set; }
        [Inject] public ILevel level { get; set; }
        [Inject] public IBossBattle bossBattle { get; set; }
        [Inject] public IRound round { get; set; }
        [Inject] public BossBattleProgressUpdatedSignal bossBattleProgressUpdated { get; set; }
        [Inject] public ILevelDataProvider levelDataProvider { get; set; }

        public override void Execute ()
        {
            if (level.hasBoss)
            {
                // Both PlayerData read the same colorCombo and world; only the player entry and
                // the character differ.
                bossBattleProgressUpdated.Dispatch (new BossBattleProgress
                {
                    currentPlayerId = round.currentPlayerType,

                    objectiveScored = objectiveScored,

                    user = new BossBattleProgress.PlayerData (
                        bossBattle.players[PlayerTypeId.User],
                        bossBattle.colorCombo,
                        level.characterId,
                        levelDataProvider.currentWorldId,
                        null
                    ),

                    boss = new BossBattleProgress.PlayerData (
                        bossBattle.players[PlayerTypeId.Boss],
                        bossBattle.colorCombo,
                        level.bossBattle.bossCharacter,
                        levelDataProvider.currentWorldId,
                        null
                    )
                });
            }

        }

    }

}
