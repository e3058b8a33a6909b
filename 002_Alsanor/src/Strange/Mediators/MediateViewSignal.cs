using strange.extensions.signal.impl;

namespace Alsanor.Strange.Mediators
{
	/// <summary>
	/// Asks the context that handles it to create the mediators registered for the view.
	/// </summary>
	public class MediateViewSignal : Signal<IMediatableView>
	{
	}
}
