/*
 * Argument-free StrangeIoC signal whose listeners receive only the notification.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama {
	public class ReshuffleGemsSignal: Signal
	{}
}
