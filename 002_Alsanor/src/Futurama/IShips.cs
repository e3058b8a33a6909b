/*
 * Updateable ships config exposing an unlock Progress and the list of ship data.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IShips : IUpdateable
    {
        Progress unlockLevel { get; }
        List<Ships.ShipData> shipsData { get; }
    }
}
