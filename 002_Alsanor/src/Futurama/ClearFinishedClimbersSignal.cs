/*
 * Strange signal that dispatches a single bool flag to listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class ClearFinishedClimbersSignal : Signal<bool>
	{ }
}
