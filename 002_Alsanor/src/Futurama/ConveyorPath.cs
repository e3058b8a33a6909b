/*
 * Holds one conveyor path's ordered indices, its exit indices and whether it loops. length is the
 * index count.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class ConveyorPath
    {
        public bool isLoop;
        public List<int> indices = new List<int>();
        public List<int> exits = new List<int>();

        public int length
        {
            get
            {
                return indices.Count;
            }
        }
    }
}
