/*
 * Dims every board cell not in the injected targets list by placing an input-blocking tutorial
 * entity over it. ResetTargets later fades these entities out and prevents their input blocking.
 */
using System.Collections.Generic;

using strange.extensions.command.impl;
using strange.extensions.injector.api;

namespace Alsanor.Solvovio
{
	public class MarkTargets : Command
	{
		[Inject]
		public List<int> targets { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IItemHelper itemHelper { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public IEntityCache repo { get; set; }

		public override void Execute()
		{
			var untargetable = GetUntargetableIndicies(targets);
			FadeOutUntouchableItems(untargetable);
		}

		private List<int> GetUntargetableIndicies(List<int> targets)
		{
			var untargetable = new List<int>();
			for (var i = 0; i < board.count; i++)
			{
				if (targets.Contains(i))
					continue;
				untargetable.Add(i);
			}

			return untargetable;
		}

		private void FadeOutUntouchableItems(List<int> untouchableIndicies)
		{
			for (var i = 0; i < untouchableIndicies.Count; i++)
			{
				var item = board.GetItemAt(LayerId.Items, untouchableIndicies[i]);
				// A cell is skipped only when both its item and its field are Invisible.
				if (item.HasComponent(CId.Invisible))
				{
					var fields = board.GetItemAt(LayerId.Fields, untouchableIndicies[i]);
					if (fields.HasComponent(CId.Invisible)) {
						continue;
					}
				}

				// The tutorial entity is keyed by the item's BoardPosition index. An existing one
				// is reused; when the slot is empty or holds a null entity, a new one is created
				// and set on the Tutorial layer.
				var pos = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
				var ghost = board.GetItemAt(LayerId.Tutorial, pos);
				if (ghost == null || board.IsNullEntity(ghost))
				{
					ghost = repo.CreateEntity();
					board.SetItemAt(LayerId.Tutorial, ghost, pos);
				}

				itemFactory.InitTutorial(ghost, "O", pos);
				ghost.EnsureComponent(CId.InputBlocking);
			}
		}
	}
}
