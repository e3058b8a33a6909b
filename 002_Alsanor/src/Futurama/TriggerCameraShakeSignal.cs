/*
 * StrangeIoC signal that passes two float arguments to each listener.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class TriggerCameraShakeSignal : Signal<float, float> {}
}
