/*
 * Strange signal passing a list of ObjectiveProgress to listeners.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class ObjectiveProgressUpdatedSignal : Signal<List<ObjectiveProgress>>
	{
	}
}
