/*
 * Strange signal with no parameters, dispatched to notify listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class UpdateOffersSignal : Signal
	{ }
}
