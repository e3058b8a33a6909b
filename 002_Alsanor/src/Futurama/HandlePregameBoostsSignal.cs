/*
 * Parameterless StrangeIoC signal; listeners bind to its subclass type.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class HandlePregameBoostsSignal : Signal
	{}
}
