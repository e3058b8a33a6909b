/*
 * Signal that takes a world index and a load context; the one-argument Dispatch fills in
 * Context.None as the context.
 */
using strange.extensions.signal.impl;
using Alsanor.Futurama.Scripts.Logic.Signals;

namespace Alsanor.Futurama
{
    public class SetWorldAndLoadlAsyncSignal : Signal<int, SetWorldAndLoadAsync.Context>
    {
        public void Dispatch(int worldIndex)
        {
            Dispatch(worldIndex, SetWorldAndLoadAsync.Context.None);
        }
    }
}
