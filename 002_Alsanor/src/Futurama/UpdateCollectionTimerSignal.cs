/*
 * Strange signal without arguments, used only to notify listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class UpdateCollectionTimerSignal : Signal
	{ }
}
