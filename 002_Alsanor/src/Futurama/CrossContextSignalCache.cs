/*
 * Holds a list of signals for other code to fill and read; it starts empty.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class CrossContextSignalCache : ICrossContextSignalCache
    {
        public CrossContextSignalCache()
        {
            signals = new List<BaseSignal>();
        }

        public IList<BaseSignal> signals { get; private set; }
    }
}
