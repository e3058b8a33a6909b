/*
 * Strange signal carrying a target screen stack name as a string.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class UITransitionSignal : Signal<string>{ }
}
