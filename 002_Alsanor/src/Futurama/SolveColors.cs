/*
 * HandleColor hits all layers at one index. After the base Execute runs, a Rainbow-mode neighbor
 * hit is dispatched over colorIndices.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class SolveColors : HandleColors
	{
		public SolveColors () { }

		[Inject]
		public HitNeighborsSignal hitNeighbors { get; set; }
		[Inject]
		public HitAllLayersSignal hitAllLayers { get; set; }

		public override void Execute () {
			base.Execute();

			hitNeighbors.Dispatch(colorIndices, false, HitNeighbors.Mode.Rainbow);
		}

		protected override void HandleColor(int index){
			hitAllLayers.Dispatch(index, false);
		}
	}
}
