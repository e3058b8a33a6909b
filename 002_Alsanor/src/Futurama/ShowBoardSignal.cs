/*
 * Payload-free StrangeIoC signal, distinguished from others only by its type.
 */
namespace Alsanor.Futurama {
	using strange.extensions.signal.impl;

	public class ShowBoardSignal : Signal{}
}
