/*
 * Exposes the vending machines as a read-only list of Entitas entities.
 */
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IVendingMachine
    {
        IList<Entitas.Entity> vendingMachines { get; }
    }
}
