/*
 * Component holding two integers, a count and an index.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class CreatingSuperGem : FuturamaComponent
	{
		public CreatingSuperGem() {}
		public int count;
		public int index;
	}
}
