/*
 * Empty StrangeIoC signal subclass; Dispatch() calls listeners without arguments.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class TutorialFinishedSignal : Signal
	{}
}
