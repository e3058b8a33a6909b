/*
 * Describes a width-by-height grid whose cells are addressed by one int index. Each cell holds at
 * most one Entity per LayerId. Init receives the dimensions. Callers set, swap and remove entities
 * per layer and look up neighbors by direction or by radius. They also convert indices to grid and
 * screen positions and search a layer for entities that carry a component id. Three index lists
 * give every cell in different orders: plain, or sorted by screen position from the bottom right
 * or the bottom left.
 */
using System.Collections.Generic;
using UnityEngine;
using Entitas;

namespace Alsanor.Futurama
{
	public interface IBoard
	{
		int width { get; }
		int height { get; }
		int count { get; }
		int scrollOffset { get; set; }
		IList<int> allIndices { get; }
		IList<int> allIndicesByScreenPositionBottomRightToTop { get; }
		IList<int> allIndicesByScreenPositionBottomLeftToTop { get; }
		
		/// <summary>
		/// The three neighbor tables are per-cell lists and can be replaced as well as read.
		/// </summary>
		IList<IDictionary<int, int>> neighborDirectionMap { set; get; }
		IList<IDictionary<int, int>> directionNeighborMap { set; get; }
		IList<IList<int>> neighborsIndices { get; set; }

		void Init(int w, int h);
		bool IsInvisible(int index);
		int GetIndex(int x, int y);
		void SetItemAt(LayerId layerId, Entity item, int index);
		Entity GetItemAt(LayerId layerId, int index);
		IList<Entity> GetItemsAt(int index);
		IDictionary<LayerId, Entity> GetItemLayerMap(int index);
		Entity RemoveItem(LayerId layerId, int index);
		Entity GetNeighbor(LayerId layerId, int index, int dir);
		int GetNeighborIndex(int index, int dir);
		IList<int> GetNeighborIndices(int index);

		/// <summary>
		/// Both overloads return a list of index lists, one starting from a single cell and the
		/// other from several cells.
		/// </summary>
		IList<IList<int>> GetNeighborIndicesInRadius(int startIndex, int radius);
		IList<IList<int>> GetNeighborIndicesInRadius(IList<int> startIndices, int radius);
		void SwapItems(LayerId layerId, int indexA, int indexB);
		bool AreNeighbors(int originIndex, int targetIndex);
		int GetGridX(int index);
		int GetGridY(int index);
		float GetScreenX(float x);
		/// <summary>
		/// GetScreenY takes x as well as y, so a cell's screen row may depend on its column.
		/// </summary>
		float GetScreenY(float y, float x);
		float GetDistance(int indexFrom, int indexTo);
		int GetDirection(int origin, int target);
		Vector2 GetScreenPos(int index);
		/// <summary>
		/// Four search forms cover all indices, the first index, all entities and the first entity
		/// for a layer and component id.
		/// </summary>
		List<int> FindItemIndicesWithComponent(LayerId layerId, int cid);
		int FindFirstItemIndexWithComponent(LayerId layerId, int cid);
		IEnumerable<Entity> FindItemsWithComponent(LayerId layerId, int cid);
		Entity FindFirstItemWithComponent(LayerId layerId, int cid);
		bool HasComponentAt(int index, int componentId);
		bool IsNullEntity(Entity entity);
		Entity GetFirstHitableItem(int index);
	}
}
