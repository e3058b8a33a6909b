/*
 * Strange signal that hands a TwitchBase object to listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class ShowTwitcherNotificationSignal : Signal<TwitchBase>
	{ }
}
