/*
 * StrangeIoC signal that dispatches one int value to every listener.
 */
namespace Alsanor.Futurama {
	using strange.extensions.signal.impl;

	public class HandleItemSwapBoostSignal : Signal<int> {
	}
}
