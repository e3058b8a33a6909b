using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Gets the ad spin status.
	/// </summary>
	public class GetAdSpinStatusSignal : Signal<ReturnValue<GetAdSpinStatus.Status>>
	{
	}
}
