/*
 * A signal whose bool, Action and CardPack arguments match BuyCardPack's injected parameters.
 */
using System;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class BuyCardPackSignal : Signal<bool, Action, CardPack>
    {
        
    }
}
