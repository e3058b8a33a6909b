/*
 * Holds the climb and spawn flags, plus the entities that reached the top, starting from an empty
 * list.
 */
using System.Collections.Generic;
using Entitas;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class Climber : IClimber
    {
        public Climber()
        {
            climbersReachedTop = new List<Entity>();
        }

        public bool shouldClimb { get; set; }
        public bool shouldSpawn { get; set; }

        public IList<Entity> climbersReachedTop { get; private set; }
    }
}
