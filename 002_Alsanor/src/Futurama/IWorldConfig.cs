/*
 * Updateable from JSON, it lists all worlds and reports how many are active.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IWorldConfig : IUpdateable
    {
        IList<World> worlds { get; }
        int amountActiveWorlds { get; }
    }
}
