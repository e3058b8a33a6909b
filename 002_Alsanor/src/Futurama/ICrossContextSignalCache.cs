/*
 * Holds a list of strange BaseSignal instances shared across contexts.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public interface  ICrossContextSignalCache
	{
		IList<BaseSignal> signals { get; }	
	}
}
