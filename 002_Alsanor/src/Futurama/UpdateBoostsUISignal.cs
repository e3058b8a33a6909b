/*
 * Strange signal that passes a BoostType to each listener.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class UpdateBoostsUISignal : Signal<BoostType>
	{ }
}
