/*
 * Parameterless StrangeIoC signal; dispatching it carries no data.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class PreparePregameBoostsSignal : Signal {}
}
