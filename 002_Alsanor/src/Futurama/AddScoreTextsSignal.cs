/*
 * StrangeIoC signal with no arguments, serving as a typed notification.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class AddScoreTextsSignal: Signal
	{
	}
}
