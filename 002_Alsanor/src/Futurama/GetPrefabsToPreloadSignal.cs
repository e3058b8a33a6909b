/*
 * StrangeIoC signal passing a string-to-int dictionary to each listener.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;
	using System.Collections.Generic;

	public class GetPrefabsToPreloadSignal : Signal<Dictionary<string, int>> {}
}
