/*
 * Strange signal handing an ObjectiveScored object to listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class ObjectiveItemScoredSignal : Signal<ObjectiveScored>
	{
	}
}
