/*
 * Strange signal without parameters; dispatch just calls its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class GameWonSignal : Signal
	{ }
}
