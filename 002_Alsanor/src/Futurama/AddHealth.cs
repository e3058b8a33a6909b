/*
 * Refills the user's boss-battle health to a given percentage of their hitpoints. It does this by
 * rewriting the stored damage, then resumes the round. While the game is paused, input resumes
 * after the pause. Otherwise any viral spread is stopped and the next move is prepared. It then
 * plays the refill sound and refreshes the boss UI.
 */
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Unity.Attributes;

namespace Alsanor.Futurama
{
    public class AddHealth : Command
    {
        [Inject]
        public int healthAsPercentage {get; set;}

        [Inject]
        public IBossBattle bossBattle { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public PrepareNextMoveSignal prepareNextMove { get; set; }

        [Inject]
        public UpdateBossBattleUISignal udpateBossBattleUI { get; set; }

        [Inject]
        public IViralSpread viralSpread { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        public override void Execute()
        {
            // 100.0f keeps the division in floating point. An integer percentage divided by 100
            // would give 0 for any value below 100.
            float healthAmount = healthAsPercentage / 100.0f * bossBattle.players[PlayerTypeId.User].hitpoints;
            float newDamage = bossBattle.players[PlayerTypeId.User].hitpoints - healthAmount;
            // Damage becomes hitpoints minus the target health, truncated toward zero. Example: 33
            // percent of 50 hitpoints is 16.5, so the damage is 33.5 truncated to 33.
            bossBattle.players[PlayerTypeId.User].damage = (int)newDamage;
            round.gameMode = GameMode.Running;
            if (phases.currentType == PhaseType.Pausing)
            {
                round.pausedPhase = PhaseType.ReceivingInput;
            }
            else
            {
                viralSpread.isSpreading = false;
                prepareNextMove.Dispatch();
            }
            audioService.Play(AudioId.BossHpRefill, CharacterId.Default, -1, 0, 0);
            udpateBossBattleUI.Dispatch();
        }
    }
}
