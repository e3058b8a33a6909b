/*
 * Empty StrangeIoC signal subclass; listeners are called without arguments.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class ExecuteTutorialMoveSignal : Signal
	{
	}
}
