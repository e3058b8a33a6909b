/*
 * StrangeIoC signal carrying a ReturnValue that wraps a list of ObjectiveProgress.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;
	using System.Collections.Generic;

	public class GetObjectiveProgressSignal: Signal<ReturnValue<List<ObjectiveProgress>>>
	{
	}
}
