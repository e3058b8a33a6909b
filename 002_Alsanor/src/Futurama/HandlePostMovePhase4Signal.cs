/*
 * Parameterless StrangeIoC signal; nothing is passed to listeners on dispatch.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HandlePostMovePhase4Signal : Signal
    {
    }
}
