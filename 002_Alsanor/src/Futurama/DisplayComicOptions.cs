/*
 * Options for showing a comic with an optional callback; cleanup is true unless an object
 * initializer sets it to false.
 */
using System;

namespace Alsanor.Futurama
{
    public class DisplayComicOptions : ManagedMediatorOptions
    {
        public DisplayComicOptions()
        {
            cleanup = true;
        }
        public Comic comic{get;set;}
        public Action callback{get;set;}
        public bool cleanup {get;set;}
    }
}
