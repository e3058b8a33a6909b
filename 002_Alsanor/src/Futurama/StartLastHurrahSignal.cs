using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Starts the "Last Hurrah" when there are no moves left.
	/// This turns on all the visual effects of the Last Hurrah.	
	/// </summary>
	public class StartLastHurrahSignal : Signal
	{}
}
