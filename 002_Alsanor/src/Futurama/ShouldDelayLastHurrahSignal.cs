using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Asks whether the Last Hurrah should be delayed.
	/// </summary>
	public class ShouldDelayLastHurrahSignal : Signal<ReturnValue<bool>>
	{
	}
}
