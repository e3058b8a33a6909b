using System;
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Answers item questions from the board: a cell counts by the whole stack of entities on it
	/// (fields, items, covers), and an item type by the ItemType component of the entities.
	/// </summary>
	public class ItemHelper : IItemHelper
	{
		public ItemHelper()
		{
		}

		[Inject] public IBoard board { get; set; }

		/// <summary>
		/// Something on the cell blocks movement into it, e.g. a blocker item or a cage cover.
		/// </summary>
		public bool IsBlocked(int index)
		{
			return StackContainsComponent(CId.Blocking, index);
		}

		/// <summary>
		/// The cell holds a swappable item and nothing that blocks swapping or input, as the tap
		/// and drag input expect.
		/// </summary>
		public bool IsSwappable(int index)
		{
			return StackContainsComponent(CId.Swappable, index)
				&& !StackContainsComponent(CId.SwapBlocking, index)
				&& !StackContainsComponent(CId.InputBlocking, index);
		}

		/// <summary>
		/// The drop items, the only ones the factory makes droppable.
		/// </summary>
		public bool IsDroppable(ItemTypeId id)
		{
			return id == ItemTypeId.Drop1 || id == ItemTypeId.Drop2 || id == ItemTypeId.Drop3;
		}

		public bool IsHitable(int index)
		{
			foreach (var item in board.GetItemsAt(index))
			{
				if (IsHitable(item))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// An entity with hitpoints that is not marked unhittable, as HitItem damages it.
		/// </summary>
		public bool IsHitable(Entity item)
		{
			return item != null && item.HasComponent(CId.Hitpoints) && !item.HasComponent(CId.Unhittable);
		}

		public bool IsDestructableBlocker(int index)
		{
			foreach (var item in board.GetItemsAt(index))
			{
				if (item.HasComponent(CId.Blocking) && IsHitable(item))
				{
					return true;
				}
			}

			return false;
		}

		public bool IsBlockingShootingAndExplosion(int index)
		{
			return StackContainsComponent(CId.BlockShootingAndExplosions, index);
		}

		public bool StackContainsComponent(int componentId, int index)
		{
			foreach (var item in board.GetItemsAt(index))
			{
				if (item.HasComponent(componentId))
				{
					return true;
				}
			}

			return false;
		}

		public int AmountOnBoard(ItemTypeId id)
		{
			return GetItems(id).Count;
		}

		public List<Entity> GetItems(ItemTypeId id)
		{
			var items = new List<Entity>();
			IterateOverAllBoardItems(id, (index, item) => items.Add(item));
			return items;
		}

		/// <summary>
		/// Cell indices in board order; a cell with two entities of the type is listed once.
		/// </summary>
		public List<int> GetIndices(ItemTypeId id)
		{
			var indices = new List<int>();
			IterateOverAllBoardItems(id, (index, item) =>
			{
				if (!indices.Contains(index))
				{
					indices.Add(index);
				}
			});
			return indices;
		}

		public void IterateOverAllBoardItems(ItemTypeId id, Action<int, Entity> iterator)
		{
			IterateOverAllBoardItems((index, item) =>
			{
				if (item.HasComponent(CId.ItemType) && item.GetComponent<ItemType>(CId.ItemType).id == id)
				{
					iterator(index, item);
				}
			});
		}

		/// <summary>
		/// Visits every entity of every cell, cell by cell, in the board's layer order.
		/// </summary>
		public void IterateOverAllBoardItems(Action<int, Entity> iterator)
		{
			for (int index = 0; index < board.count; index++)
			{
				foreach (var item in board.GetItemsAt(index))
				{
					iterator(index, item);
				}
			}
		}
	}
}
