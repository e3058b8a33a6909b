/*
 * Sets the score multiplier to the firework value from settings before entering the
 * LastHurrahScoring phase, so scoring in that phase already uses it.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class LastHurrahEnterScoring : Command
    {
        [Inject] public ISettings settings { get; set; }
        [Inject] public IScore score { get; set; }
        [Inject] public IGamePhases phases { get; set; }

        public override void Execute()
        {
            score.SetMultiplier(settings.lastHurrahFireworkScoreMultiplier);
            phases.Enter(PhaseType.LastHurrahScoring);
        }
    }
}
