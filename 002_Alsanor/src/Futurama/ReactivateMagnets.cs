/*
 * Updates every magnet cover on the board to match the item beneath it. A cover over an item that
 * has a color and lacks PreventMagnetActivation becomes swap-blocking and match-blocking and
 * queues an Activated event. Any other cover drops both flags through PreventComponent and queues
 * a Deactivated event.
 */
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class ReactivateMagnets : Command
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IEntityCache repo { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public IRound round { get; set; }

		public override void Execute ()
		{
			for (int i = 0; i < board.count; i++) {
				Entity magnetCoverEntity = board.GetItemAt (LayerId.Covers, i);
				if (magnetCoverEntity.HasComponent (CId.Magnet)) {
					Entity gemEntity = board.GetItemAt (LayerId.Items, i);
					// Every magnet cover gets an event on each run, whether it is being activated
					// or deactivated.
					ItemEvents ie = magnetCoverEntity.EnsureComponent<ItemEvents> (CId.ItemEvents);
					if (gemEntity.HasComponent (CId.ItemColor) &&
					    !gemEntity.HasComponent (CId.PreventMagnetActivation)) {
						magnetCoverEntity.EnsureComponent (CId.SwapBlocking);
						// magnets also block matches
						magnetCoverEntity.EnsureComponent (CId.Blocking);

						ItemEvents.Event e = new ItemEvents.Event {
							id = ItemEventId.Activated
						};
						// The event's base delay is taken from the gem in the cell, not from the
						// cover.
						e.AddBaseDelay (gemEntity);

						ie.events.Add (e);
					} else {
						magnetCoverEntity.PreventComponent (CId.SwapBlocking);
						magnetCoverEntity.PreventComponent (CId.Blocking);
						ItemEvents.Event d = new ItemEvents.Event {
							id = ItemEventId.Deactivated
						};
						d.AddBaseDelay (gemEntity);

						ie.events.Add (d);
					}
				}
			}
		}
	}
}
