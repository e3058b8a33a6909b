/*
 * Ends the match as quit by dispatching the match-end signal with the Quit result and -1.
 */
using strange.extensions.command.impl;
using Alsanor.Unity.Attributes;
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
    public class CancelGame : Command
    {
        [Inject]
        public HandleMatchEndSignal handleMatchEnd { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        public override void Execute()
        {
            handleMatchEnd.Dispatch(LastRoundStatistics.Result.Quit, -1);
        }
    }
}
