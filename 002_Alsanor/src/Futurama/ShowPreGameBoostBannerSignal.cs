/*
 * StrangeIoC signal that delivers one BoostType to its listeners.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class ShowPreGameBoostBannerSignal: Signal<BoostType>
	{
	}
}
