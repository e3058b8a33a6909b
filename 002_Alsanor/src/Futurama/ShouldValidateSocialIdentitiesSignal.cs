/*
 * Carries a ReturnValue<bool> that a handler fills with its answer.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class ShouldValidateSocialIdentitiesSignal:Signal<ReturnValue<bool>>
    {
    }

}
