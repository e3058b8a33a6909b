/*
 * StrangeIoC signal that hands a List<int> to its listeners.
 */
namespace Alsanor.Futurama
{
	using System.Collections.Generic;
	using strange.extensions.signal.impl;

	public class GetCompanionTargetsSignal: Signal<List<int>>
	{
	}
}
