/*
 * Strange signal that hands a single bool value to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class ActivateEditorInputSignal : Signal<bool>
	{ }
}
