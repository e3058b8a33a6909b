/*
 * Holds a publicly settable entity list, which the constructor creates empty so adds work
 * immediately.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    public class Nibblonian : INibblonian
    {
        public Nibblonian()
        {
            items = new List<Entity>();
        }

        public List<Entity> items { get; set; }
    }
}
