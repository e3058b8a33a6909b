/*
 * StrangeIoC signal that dispatches an int followed by a bool to listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class HitAllLayersSignal : Signal<int,bool>
	{}
}
