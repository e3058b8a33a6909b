/*
 * Implements IBuyCurrencyEnvironment by holding one settable completeHandler callback that takes a
 * bool.
 */
using System;

namespace Alsanor.Futurama
{
    public class BuyCurrencyEnvironment:IBuyCurrencyEnvironment
    {
        public Action<bool> completeHandler{get;set;}
    }
}
