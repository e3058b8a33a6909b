/*
 * StrangeIoC signal delivering one EatItemOptions instance per dispatch.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class EatItemSignal : Signal<EatItemOptions>
	{}
}
