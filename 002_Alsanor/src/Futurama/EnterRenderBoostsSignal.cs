/*
 * StrangeIoC signal with no payload, acting as a typed notification.
 */
namespace Alsanor.Futurama {
	using strange.extensions.signal.impl;

	public class EnterRenderBoostsSignal : Signal {
	}
}
