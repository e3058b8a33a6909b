/*
 * Parameterless StrangeIoC signal; listeners get no arguments when it is dispatched.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{	
    public class UnbindCrossContextSignal : Signal
	{}
}
