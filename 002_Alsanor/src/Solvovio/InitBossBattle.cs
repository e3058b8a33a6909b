/*
 * On boss levels, sets up both combatants. The shared colour combo is taken from the front of the
 * round's colour order, and the user and the boss each get a player entry with hitpoints and their
 * own copy of the combo. On levels without a boss, bossBattle is left untouched.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Solvovio
{
    public class InitBossBattle : Command
    {
        [Inject]
        public IBossBattle bossBattle { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public IRound round { get; set; }

        public override void Execute()
        {
            if (level.hasBoss)
            {
                var colorCombo = new List<ColorId>();

                // The combo takes at most colorComboLength colours and never more than colorOrder
                // holds. With a length of 4 and three colours in colorOrder, the combo has three
                // colours.
                for (int i = 0; i < level.bossBattle.colorComboLength &&  i < round.colorOrder.Count; i++)
                {
                    colorCombo.Add(round.colorOrder[i]);
                }

                bossBattle.colorCombo = colorCombo;
                bossBattle.players = new Dictionary<PlayerTypeId, BossBattle.Player>();
                // User hitpoints are scaled by the modifier that InitAdaptiveDifficultyModifiers
                // sets and then truncated, so 10 times 1.25 gives 12. Each player gets its own
                // copy of the combo, so changing one list leaves the others as they are.
                bossBattle.players[PlayerTypeId.User] = new BossBattle.Player
                {
                    hitpoints = (int) (level.bossBattle.playerHitpoints * bossBattle.playerHitpointsModifer),
                    colorCombo = new List<ColorId>(colorCombo)
                };
                bossBattle.players[PlayerTypeId.Boss] = new BossBattle.Player
                {
                    hitpoints = level.bossBattle.bossHitpoints,
                    colorCombo = new List<ColorId>(colorCombo)
                };

                Log.Debug($"INIT BOSS BATTLE : USER HP = {bossBattle.players[PlayerTypeId.User].hitpoints}, BOSS HP = {bossBattle.players[PlayerTypeId.Boss].hitpoints}");
            }
        }
    }
}
