/*
 * Activates the companion with no effect beyond the shared bookkeeping and render phase.
 */
namespace Alsanor.Futurama
{
    public class ActivateDefaultCompanion : ActivateCompanion
    {
        public override void Execute()
        {
            ActivatedCompanion();
            EnterRenderCompanionActivation();
        }
    }
}
