/*
 * Strange signal that passes one int value to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{

	public class AddHealthSignal : Signal<int>
	{}
}
