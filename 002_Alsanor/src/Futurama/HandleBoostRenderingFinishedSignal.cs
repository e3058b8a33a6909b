/*
 * Payload-free StrangeIoC signal; listeners get the notification only.
 */
namespace Alsanor.Futurama {
	using strange.extensions.signal.impl;

	public class HandleBoostRenderingFinishedSignal: Signal
	{
	}
}
