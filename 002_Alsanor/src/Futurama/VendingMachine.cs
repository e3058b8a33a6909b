/*
 * Holds an entity list created empty; callers can edit it but not replace it.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    public class VendingMachine : IVendingMachine
    {
        public VendingMachine()
        {
            vendingMachines = new List<Entity>();
        }

        public IList<Entity> vendingMachines { get; private set; }
    }
}
