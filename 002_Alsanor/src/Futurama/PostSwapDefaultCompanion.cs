/*
 * Uses the standard post-swap move decrement and charge unchanged.
 */
namespace Alsanor.Futurama
{
    internal class PostSwapDefaultCompanion : PostSwapCompanion
    {
    }
}
