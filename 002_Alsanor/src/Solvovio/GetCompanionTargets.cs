/*
 * Rebuilds the injected companionTargets list from scratch with the board indices the current
 * companion may target. A cell qualifies only if its Items entity has TargetableByCompanion and
 * ItemColor. In addition, none of its Items, Covers or Fields entities may carry
 * PreventCompanionTargeting.
 */
using System.Collections.Generic;

using strange.extensions.command.impl;
using strange.extensions.injector.api;

namespace Alsanor.Solvovio
{
	public class GetCompanionTargets : Command
	{
		[Inject]
		public List<int> companionTargets
		{ get; set; }

		[Inject]
		public ILevel level
		{ get; set; }

		[Inject]
		public ICompanion companion
		{ get; set; }

		[Inject]
		public IBoard board
		{ get; set; }

		private readonly List<LayerId> _layers = new List<LayerId>
		{
			LayerId.Items,
			LayerId.Covers,
			LayerId.Fields
		};

		private readonly List<CompanionTypeId> _inkCompanions = new List<CompanionTypeId>
		{
			CompanionTypeId.InkNeighbors,
			CompanionTypeId.ColorBucket
		};

		public override void Execute()
		{
			companionTargets.Clear();

			for (var i = 0; i < board.count; i++)
			{
				if (IsTargetable(i))
					companionTargets.Add(i);
			}
		}

		private bool IsTargetable(int index)
		{
			var entity = board.GetItemAt(LayerId.Items, index);
			if (!entity.HasComponent(CId.TargetableByCompanion))
				return false;

			var isTargetable = entity.HasComponent(CId.ItemColor);
			isTargetable &= !HasPreventTargetingOnLayers(index, _layers);

			// A color changer cannot target an item already in the companion's current color or
			// one locked against color change.
			if (level.companionType == CompanionTypeId.ColorChanger && entity.HasComponent(CId.ItemColor))
			{
				var color = entity.GetComponent<ItemColor>(CId.ItemColor).id;
				isTargetable &= color != companion.currentColor;
				isTargetable &= !entity.HasComponent(CId.PreventColorChanging);
			}
			// Ink companions also skip PreventInkCompanionTargeting, matching the check in the ink
			// activation.
			if (_inkCompanions.Contains(level.companionType))
			{
				isTargetable &= !entity.HasComponent(CId.PreventInkCompanionTargeting);
			}

			return isTargetable;
		}

		private bool HasPreventTargetingOnLayers(int index, List<LayerId> layers)
		{
			foreach (var layerId in layers)
			{
				var entity = board.GetItemAt(layerId, index);
				if (entity.HasComponent(CId.PreventCompanionTargeting))
					return true;
			}
			return false;
		}
	}
}
