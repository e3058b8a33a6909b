/*
 * StrangeIoC signal that dispatches a HitWheelData instance to listeners.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class HitWheelSignal: Signal<HitWheelData>
	{
	}
}
