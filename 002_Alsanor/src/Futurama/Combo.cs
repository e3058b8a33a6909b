/*
 * Groups int items with an optional center index, comparable by item count.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class Combo : System.IComparable
	{
		public Combo(IList<int> list) {
			center = -1;
			// Copies the input, so later changes to the caller's list don't reach this combo.
			items = new List<int>(list); 
		}

		public Combo() {
			center = -1;
			items = new List<int>(); 
		}

		public int center { get; set; }
		public IList<int> items { get; private set; }

		public int CompareTo(object obj)
		{
			var other = (Combo) obj;
			// Orders by items.Count alone, so a 3-item combo sorts before a 5-item one.
			return this.items.Count.CompareTo(other.items.Count);
		}
	}
}
