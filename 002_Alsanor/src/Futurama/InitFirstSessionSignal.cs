/*
 * Strange signal with no arguments, dispatched to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class InitFirstSessionSignal : Signal
	{}
}
