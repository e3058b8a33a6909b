/*
 * Stages the board's opening reveal, but only when the game is both loaded and starting. Every
 * cell on the Fields, Items and Covers layers gets an InitialShow event, delayed by its ring
 * distance from a central index.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Futurama {

	public class ShowBoard : Command {
		
		private const int BOARD_CENTER_INDEX = 45;

		public ShowBoard () {}

		[Inject]
		public IBoard board { get; set; }
		[Inject]
		public IGame game { get; set; }

		public override void Execute () {
			if (game.loaded && game.starting) {
				float delay = 0.0f;

				// Each ring shares one delay, and the delay grows by 0.1 only after a ring is
				// done. For example, the center and first ring show at 0, the second at 0.1 and
				// the third at 0.2.
				IList<IList<int>> layers = board.GetNeighborIndicesInRadius(BOARD_CENTER_INDEX, 100);
				AddInitialShowEvent(LayerId.Fields, BOARD_CENTER_INDEX, delay);
				AddInitialShowEvent(LayerId.Items, BOARD_CENTER_INDEX, delay);
				AddInitialShowEvent(LayerId.Covers, BOARD_CENTER_INDEX, delay);

				foreach (var layer in layers) {
					foreach (var index in layer) {
						AddInitialShowEvent(LayerId.Fields, index, delay);
						AddInitialShowEvent(LayerId.Items, index, delay);
						AddInitialShowEvent(LayerId.Covers, index, delay);
					}
					delay += 0.1f;
				}
			}
		}

		private void AddInitialShowEvent(LayerId layer, int index, float delay) {
			Entitas.Entity entity = board.GetItemAt(layer, index);
			ItemEvents itemEvents = entity.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event initialShowEvent = new ItemEvents.Event { id = ItemEventId.InitialShow}; 
			initialShowEvent.delay = delay;
			itemEvents.events.Add(initialShowEvent);
		}
	}
}
