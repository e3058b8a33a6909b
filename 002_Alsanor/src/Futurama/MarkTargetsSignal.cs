/*
 * StrangeIoC signal that passes a List<int> to each listener.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class MarkTargetsSignal: Signal<List<int> >
	{}
}
