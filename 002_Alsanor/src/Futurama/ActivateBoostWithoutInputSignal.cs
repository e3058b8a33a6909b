/*
 * Argument-free StrangeIoC signal, bound and injected by its distinct type.
 */
namespace Alsanor.Futurama {
	using strange.extensions.signal.impl;

	public class ActivateBoostWithoutInputSignal : Signal {
	}
}
