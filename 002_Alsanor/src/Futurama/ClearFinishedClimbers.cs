/*
 * Removes every climber in climbersReachedTop from the board without scoring and empties that
 * list. When resumeGame is set, it puts the round back into Running. If the game is pausing, it
 * only records HandleItems as the phase to resume; otherwise it stops viral spreading and
 * dispatches the signal that enters item handling.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    public class ClearFinishedClimbers : Command
    {
        [Inject] public bool resumeGame { get; set; }

        [Inject] public IClimber climber { get; set; }

        [Inject] public RemoveAndScoreItemSignal removeAndScore { get; set; }
        [Inject] public IRound round { get; set; }
        [Inject] public IGamePhases phases { get; set; }

        [Inject] public IViralSpread viralSpread { get; set; }
        [Inject] public EnterHandleItemsSignal handleItems { get; set; }


        public override void Execute()
        {
            foreach (var climberItem in climber.climbersReachedTop)
            {
                // PreventScoring is added before the removal signal so the removal awards no
                // points. RegisterHitpointsLost is then dropped from the removed item.
                climberItem.EnsureComponent(CId.PreventScoring);
                removeAndScore.Dispatch(climberItem, new RemoveAndScoreItem.Options { removeView = true, spawnItem = false });
                climberItem.PreventComponent(CId.RegisterHitpointsLost);
            }
            // Cleared after the loop, since changing a List during its foreach would throw.
            climber.climbersReachedTop.Clear();

            if (resumeGame)
            {
                round.gameMode = GameMode.Running;

                if (phases.currentType == PhaseType.Pausing)
                {
                    // Returned from pause
                    round.pausedPhase = PhaseType.HandleItems;
                }
                else
                {
                    // Got climbers last round
                    viralSpread.isSpreading = false;
                    handleItems.Dispatch();
                }
            }
        }
    }
}
