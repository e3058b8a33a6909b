/*
 * Strange signal that dispatches a BoostType value to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class PlayBoostTubeTriggerAnimationSignal : Signal<BoostType>
	{ }
}
