using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Carries a string event name from a managed view.
	/// </summary>
	public class ManagedViewEventSignal : Signal<string> { }
}
