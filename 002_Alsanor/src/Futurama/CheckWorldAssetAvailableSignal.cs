using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Check world asset availability.
	/// </summary>
	public class CheckWorldAssetAvailableSignal : Signal<int, ReturnValue<bool>>
	{
	}
}
