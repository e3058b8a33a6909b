/*
 * Walks every board index and checks whether the item on the Items layer has the Rotating
 * component.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama {

	public class RotateCannons : Command {
		
		public RotateCannons () {
		}

		[Inject]
		public IBoard board { get; set; }

		public override void Execute () {

			foreach (int index in board.allIndices) {
				Entitas.Entity item = board.GetItemAt(LayerId.Items, index);

				if (item.HasComponent(CId.Rotating)) {
				} 
			}
		}
	}
}
