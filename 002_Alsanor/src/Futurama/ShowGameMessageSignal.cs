/*
 * Strange signal dispatching a GameMessageType together with an int.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class ShowGameMessageSignal : Signal<GameMessageType, int>
	{}
}
