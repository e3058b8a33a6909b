/*
 * Parameterless Strange signal; dispatching it only invokes its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class HideTwitcherNotificationSignal : Signal
	{ }
}
