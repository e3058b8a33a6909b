/*
 * Empty-payload StrangeIoC signal, told apart from its siblings only by its class.
 */
namespace Alsanor.Futurama {
	using strange.extensions.signal.impl;

	public class ActivateTileClearBoostSignal : Signal {
	}
}
