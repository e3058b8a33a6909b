/*
 * Argument-free StrangeIoC signal, told apart from others only by its type.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class PostSwapCompanionSignal : Signal {}
}
