/*
 * Strange signal passing one bool value to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class EditorModeChangedSignal : Signal<bool>
	{ }
}
