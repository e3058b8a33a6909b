/*
 * Strange signal that sends a PlayerTypeId value to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	
	public class BossBattleTriggerComboEffectSignal : Signal<PlayerTypeId>
	{
	}
}
