/*
 * Clears the score model and reloads the pre-handling system before switching to the HandleItems
 * phase.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class EnterHandleItems : EnterPhase
    {
        [Inject]
        public IScore score { get; set; }

        [Inject]
        public ReloadBeforeHandleItemSystem reloadBeforeHandleItem { get; set; }

        public override void Execute()
        {
            score.Reset();
            reloadBeforeHandleItem.Execute();
            Enter(PhaseType.HandleItems);
        }
    }
}
