/*
 * Board query contract: it tests a board index for blocked, swappable, hitable and blocker states,
 * looks up items or indices by ItemTypeId, and iterates with callbacks that receive the index and
 * the entity.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IItemHelper
	{
		bool IsBlocked(int index);
		bool IsSwappable(int index);
		bool IsDroppable(ItemTypeId id);
		bool IsHitable(int index);
		bool IsHitable(Entitas.Entity item);
		bool IsDestructableBlocker(int index);
		bool IsBlockingShootingAndExplosion(int index);
		bool StackContainsComponent(int componentId, int index);

		int AmountOnBoard(ItemTypeId id);
		List<Entitas.Entity> GetItems(ItemTypeId id);
		List<int> GetIndices(ItemTypeId id);
		void IterateOverAllBoardItems(ItemTypeId id, Action<int, Entitas.Entity> iterator);
		void IterateOverAllBoardItems(Action<int, Entitas.Entity> iterator);
	}
}
