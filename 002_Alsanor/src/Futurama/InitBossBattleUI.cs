/*
 * On boss levels, fills the injected BossBattleProgress with a user and a boss PlayerData and with
 * whose turn it is. Each PlayerData is built from its player, the color combo, its character, the
 * current world and a localized turn text. On other levels the value is left untouched.
 */
using Alsanor.Futurama.Model;
using Alsanor.Futurama.Model.Cross;
using Alsanor.Futurama.Model.Game;

namespace Alsanor.Futurama
{

    public class InitBossBattleUI : strange.extensions.command.impl.Command
	{

        [Inject] public ReturnValue<BossBattleProgress> bossBattleProgress { get; set; }
        [Inject] public ILevel level { get; set; }
        [Inject] public IBossBattle bossBattle { get; set; }
        [Inject] public IRound round { get; set; }
        [Inject] public ILocalizationService local { get; set; }
        [Inject] public ILevelDataProvider levelDataProvider { get; set; }

        public override void Execute ()
        {
            if (level.hasBoss)
            {
                bossBattleProgress.value.user = new BossBattleProgress.PlayerData (
                    bossBattle.players[PlayerTypeId.User],
                    bossBattle.colorCombo,
                    level.characterId,
                    levelDataProvider.currentWorldId,
                    local.GetText ("ui_bossbattle_your_turn"
                ));

                // The boss name comes from the key "character_" plus the lowercased character name
                // (for example, Foo gives character_foo) and is passed into the boss turn text.
                string bossName = local.GetText ("character_" + level.bossBattle.bossCharacter.ToString().ToLower());
                bossBattleProgress.value.boss = new BossBattleProgress.PlayerData (
                    bossBattle.players[PlayerTypeId.Boss],
                    bossBattle.colorCombo,
                    level.bossBattle.bossCharacter,
                    levelDataProvider.currentWorldId,
                    local.GetText ("ui_bossbattle_boss_turn", bossName)
                );

                bossBattleProgress.value.currentPlayerId = round.currentPlayerType;
            }
        }
		
	}
}
