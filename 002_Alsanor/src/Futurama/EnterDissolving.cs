/*
 * Runs the vending machines first. If any report blanks, the game goes back to HandleItems.
 * Otherwise the score texts are created and the game moves on to RenderDissolving.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class EnterDissolving : EnterPhase
    {
        [Inject]
        public IRound round { get; set; }

        [Inject]
        public AddScoreTextsSignal addScoreText { get; set; }

        [Inject]
        public ExecuteVendingMachinesSignal executeVendingMachines { get; set; }

        public override void Execute()
        {
            var vendingMachinesHaveBlanks = new ReturnValue<bool>();
            executeVendingMachines.Dispatch(vendingMachinesHaveBlanks);
            if (vendingMachinesHaveBlanks.value)
            {
                Enter(PhaseType.HandleItems);
            }
            else
            {
                addScoreText.Dispatch();
                Enter(PhaseType.RenderDissolving);
            }
        }
    }
}
