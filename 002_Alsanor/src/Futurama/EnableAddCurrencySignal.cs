/*
 * Strange signal with a single bool payload, passed to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class EnableAddCurrencySignal:Signal<bool>
    {
    }

}
