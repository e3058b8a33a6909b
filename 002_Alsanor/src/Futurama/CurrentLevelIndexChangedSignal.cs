/*
 * Parameterless Strange signal; listeners get no arguments on dispatch.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{

	public class CurrentLevelIndexChangedSignal : Signal
	{}
}
