/*
 * A signal whose four arguments match BuyCard's injected parameters, in order.
 */
using System;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class BuyCardSignal : Signal<bool, Action, Collection.Card, int>
    {

    }
}
