/*
 * StrangeIoC signal that sends a ColorId, an int and a float together.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class UnlockChestSignal : Signal<ColorId, int, float>
	{
	}
}
