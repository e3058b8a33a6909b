/*
 * Component marking an entity for scoring; amount starts at 1.
 */
namespace Alsanor.Futurama
{
    using UnityEngine;

    public class ToBeScored : FuturamaComponent 
	{
        public ToBeScored() {
            amount = 1;
        }
        public int amount { get; set; }
	}
}
