/*
 * Parameterless StrangeIoC signal; listeners receive the notification but no data.
 */
namespace Alsanor.Futurama {
	using strange.extensions.signal.impl;

	public class ActivateItemSwapBoostSignal : Signal {
	}
}
