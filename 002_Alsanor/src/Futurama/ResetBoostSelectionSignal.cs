/*
 * StrangeIoC signal with no payload, bound by its distinct class.
 */
namespace Alsanor.Futurama {
	using strange.extensions.signal.impl;

	public class ResetBoostSelectionSignal : Signal {
	}
}
