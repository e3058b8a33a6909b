/*
 * Keeps a grid of entities in one list per layer and answers position, neighbor and search queries
 * over it. Init must run first: it sets the size, builds the index orderings and fills every layer
 * with empty slots. The three neighbor tables are assigned from outside and must be set before any
 * neighbor, radius, direction or adjacency query. Reads of empty or out-of-range cells return a
 * shared placeholder entity rather than null, so callers and the search methods can test
 * components without null checks. The grid, screen and distance methods all treat even and odd
 * columns as offset by half a cell.
 */
using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Cells are stored row-major in one list per layer, so index = y * width + x; odd columns sit
    /// half a cell higher on screen.
    /// </summary>
    public class Board : IBoard
    {
        /// <summary>
        /// Added to the row position in GetScreenY before the result is scaled by 136.
        /// </summary>
        private const float SCREEN_Y_OFFSET = -0.8f;

        /// <summary>
        /// GetItemsOn picks a list by the numeric LayerId value, so that value must match the
        /// list's position in the Enum.GetValues order that Init uses.
        /// </summary>
        private IList<IList<Entity>> _layers = new List<IList<Entity>>();

        /// <summary>
        /// Placeholder entity returned for empty or out-of-range cells. Init gives it the None
        /// component, so component tests on it fail for ordinary components. IsNullEntity
        /// recognises it.
        /// </summary>
        private Entity _nonItem = new Entity(CId.count);

        /// <summary>
        /// Runs parallel to _layers; GetItemsAt uses its count to walk every layer.
        /// </summary>
        private IList<LayerId> _layerIds = new List<LayerId>();

        public Board()
        {

        }

        [Inject]
        public IColors colors { get; set; }
        public int width { get; private set; }
        public int height { get; private set; }

        public int count { get; private set; }
        public int scrollOffset { get; set; }

        public IList<int> allIndices { get; private set; }
        public IList<int> allIndicesByScreenPositionBottomRightToTop { get; private set; }
        public IList<int> allIndicesByScreenPositionBottomLeftToTop { get; private set; }

        /// <summary>
        /// Per cell, maps a neighbor's index to the direction toward it; AreNeighbors and
        /// GetDirection read it.
        /// </summary>
        public IList<IDictionary<int, int>> neighborDirectionMap { get; set; }
        /// <summary>
        /// Per cell, maps a direction to the neighbor index in that direction; GetNeighbor and
        /// GetNeighborIndex read it.
        /// </summary>
        public IList<IDictionary<int, int>> directionNeighborMap { get; set; }
        /// <summary>
        /// Per cell, the list of neighbor indices; the radius search expands through it.
        /// </summary>
        public IList<IList<int>> neighborsIndices { get; set; }

        public void Init(int w, int h)
        {
            _nonItem.AddComponent(CId.None);
            width = w;
            height = h;
            count = width * height;

            allIndices = new List<int>();
            for (int i = 0; i < count; i++)
            {
                allIndices.Add(i);
            }

            // Depends on width and count, so it runs after they are set.
            CalculateAllIndicesByScreenPositionReversed();

            // layers and layerIds
            // NOTE: uses the insert order of the enum values
            foreach (LayerId value in Enum.GetValues(typeof(LayerId)))
            {
                _layerIds.Add(value);

                var layer = new List<Entity>();
                for (int i = 0; i < count; i++)
                {
                    // Empty slots hold null; GetItemAt turns null into the placeholder.
                    layer.Add(null);
                }

                _layers.Add(layer);
            }
        }

        private void CalculateAllIndicesByScreenPositionReversed()
        {
            // START BOTTOM RIGHT
            allIndicesByScreenPositionBottomRightToTop = new List<int>();
            int i = count - 1;

            int evenCell = (width + 1) % 2;
            int oddCell = width % 2;

            // Trace with width 4, height 2: 7,5,6,4,3,1,2,0. Rows run from last to first. In each
            // row it goes from the rightmost column leftward by twos, then through the other
            // parity right to left. With width 3 the order is 5,3,4,2,0,1. The two jumps below
            // move from one parity to the other and from one row to the one above.
            for (; i >= 0; i -= 2)
            {
                allIndicesByScreenPositionBottomRightToTop.Add(i);

                if (i % width == evenCell)
                {
                    i = i + (width - evenCell);
                }
                else if (i % width == oddCell)
                {
                    i = i + evenCell;
                }
            }

            // START BOTTOM LEFT
            allIndicesByScreenPositionBottomLeftToTop = new List<int>();

            i = count - width;

            // Trace with width 4, height 2: 4,6,5,7,0,2,1,3. Rows run from last to first, with
            // even columns left to right and then odd columns left to right. With width 3 the
            // order is 3,5,4,0,2,1. The loop ends once a jump goes below zero.
            for (; i >= 0; i += 2)
            {
                allIndicesByScreenPositionBottomLeftToTop.Add(i);

                if (i % width == (width - 1 - evenCell))
                {
                    i = i - (width - evenCell);
                }
                else if (i % width == (width - 1 - oddCell))
                {
                    i = i - width * 2 - evenCell;
                }
            }
        }

        public bool IsInvisible(int index)
        {
            int offsettedStartIndex = count - width;
            int gridX = index % width;
            // True only for even columns of the last row. With width 4 and height 2 those are 4
            // and 6.
            return (index >= offsettedStartIndex && (gridX % 2 == 0));
        }

        public int GetIndex(int x, int y)
        {
            // There is no bounds check, so an x outside the row wraps into the next row. With
            // width 4, (4,0) gives 4, the same as (0,1).
            return y * width + x;
        }

        public void SetItemAt(LayerId layerId, Entity item, int index)
        {
            // No range check here; an out-of-range index throws from the list indexer. Passing
            // null empties the cell.
            GetItemsOn(layerId)[index] = item;
        }

        public Entity GetItemAt(LayerId layerId, int index)
        {
            var items = GetItemsOn(layerId);

            // Negative or too-large indices fall through to the placeholder instead of throwing.
            if (index >= 0 && index < items.Count)
            {
                return items[index] ?? _nonItem;
            }

            return _nonItem;
        }

        private IList<Entity> GetItemsOn(LayerId layerId)
        {
            return _layers[(int)layerId];
        }

        public IList<Entity> GetItemsAt(int index)
        {
            // Collects only non-null entries, in Init's layer order. The index is not
            // range-checked.
            var items = new List<Entity>(_layerIds.Count);

            for (int i = 0; i < _layerIds.Count; i++)
            {
                var item = _layers[i][index];
                if (item != null)
                {
                    items.Add(item);
                }
            }

            return items;
        }

        public IDictionary<LayerId, Entity> GetItemLayerMap(int index)
        {
            var dict = new Dictionary<LayerId, Entity>();

            foreach (LayerId value in Enum.GetValues(typeof(LayerId)))
            {
                // Every layer gets a key; empty layers map to the placeholder.
                dict[value] = GetItemAt(value, index);
            }

            return dict;
        }

        public Entity RemoveItem(LayerId layerId, int index)
        {
            // Returns the placeholder when the cell was empty. The read tolerates an out-of-range
            // index, but the write below does not.
            var item = GetItemAt(layerId, index);

            GetItemsOn(layerId)[index] = null;

            return item;
        }

        public Entity GetNeighbor(LayerId layerId, int index, int dir)
        {
            var dNbrMap = directionNeighborMap[index];
            var n = _nonItem;

            // A missing direction gives the placeholder, as does an empty neighbor cell.
            if (dNbrMap.ContainsKey(dir))
            {
                var nbr_index = dNbrMap[dir];
                n = GetItemAt(layerId, nbr_index);
            }

            return n;
        }

        public int GetNeighborIndex(int index, int dir)
        {
            var dNbrMap = directionNeighborMap[index];

            // -1 means there is no neighbor in that direction.
            return dNbrMap.ContainsKey(dir) ? dNbrMap[dir] : -1;
        }

        public IList<int> GetNeighborIndices(int index)
        {
            return neighborsIndices[index];
        }

        public IList<IList<int>> GetNeighborIndicesInRadius(int startIndex, int radius)
        {
            var startIndices = new List<int>();
            startIndices.Add(startIndex);

            return GetNeighborIndicesInRadius(startIndices, radius);
        }

        public IList<IList<int>> GetNeighborIndicesInRadius(IList<int> startIndices, int radius)
        {
            // Breadth-first search in rings. Entry k holds the cells first reached after k+1
            // steps, and the start cells are never included. Radius 0 gives an empty list. The
            // loop stops early when a ring comes out empty, so the result can have fewer than
            // radius entries. visitedIndices is a list, so each membership test is linear.
            var outIndicesPerIteration = new List<IList<int>>();
            var visitedIndices = new List<int> (startIndices);
            var inIndices = startIndices;

            for (int i = 0; i < radius; i++)
            {
                var outIndices = new List<int> ();

                for (int j = 0; j < inIndices.Count; j++)
                {
                    var inIndex = inIndices[j];
                    var innerNeighborsIndices = neighborsIndices[inIndex];

                    for (int k = 0; k < innerNeighborsIndices.Count; k++)
                    {
                        var innerIndex = innerNeighborsIndices[k];
                        if (!visitedIndices.Contains(innerIndex))
                        {
                            visitedIndices.Add (innerIndex);
                            outIndices.Add (innerIndex);
                        }
                    }
                }

                if (outIndices.Count == 0)
                {
                    break;
                }

                inIndices = outIndices;
                outIndicesPerIteration.Add(outIndices);
            }

            return outIndicesPerIteration;
        }

        public bool AreNeighbors(int originIndex, int targetIndex)
        {
            // Only the upper bound is checked here; past it, a warning is logged and false is
            // returned.
            if (originIndex >= neighborDirectionMap.Count)
            {
                Log.Warning(string.Format("Board::AreNeighbors : originIndex out of range {0}>={1}", originIndex, neighborDirectionMap.Count), string.Empty);
                return false;
            }

            var naughbors = neighborDirectionMap[originIndex];
            return naughbors.ContainsKey(targetIndex);
        }

        public void SwapItems(LayerId layerId, int indexA, int indexB)
        {
            // Both items are read before either write, so the values cannot overwrite each other.
            var itemA = GetItemAt(layerId, indexA);
            var itemB = GetItemAt(layerId, indexB);

            SetItemAt(layerId, itemA, indexB);
            SetItemAt(layerId, itemB, indexA);
        }

        public int GetGridX(int index)
        {
            var x = index % width;

            // Only a negative index gives a negative remainder. With width 4, index -1 gives -1,
            // which becomes 3. GetGridY floors -0.25 to -1, so -1 maps to column 3 of row -1.
            if (x < 0)
            {
                x += width;
            }

            return Mathf.Abs(x);
        }

        public int GetGridY(int index)
        {
            // Float division with a floor rounds toward negative infinity, unlike integer
            // division.
            var y = (float)index / width;
            return Mathf.FloorToInt(y);
        }

        public float GetScreenX(float x)
        {
            // width / 2 is integer division, so the column at width/2 lands on 0. With width 4,
            // column 0 gives -272 and column 3 gives 136.
            return (x - (width / 2)) * 136f;
        }

        /// <summary>
        /// Accepts a fractional x so a position between columns moves smoothly between the two
        /// heights. An even floor lowers y by 0.5 times the fraction. An odd floor starts 0.5
        /// higher and eases back. At x = 0.5 the shift is -0.25, at x = 1 it is -0.5, and at x =
        /// 1.5 it is -0.25. With height 4 and y = 1, x = 0 gives (2-1-0.8)*136 = 27.2, and x = 1
        /// gives 95.2.
        /// </summary>
        public float GetScreenY(float y, float x)
        {
            int lines = Mathf.FloorToInt(x);
            float hoffset = ((x % 1) * -0.5f);
            bool evenMod2 = (lines % 2) == 0;

            if (!evenMod2)
            {
                hoffset = -hoffset;
                y = y + -0.5f;
            }

            y = y + hoffset;
            return ((height / 2) - y + SCREEN_Y_OFFSET) * 136f;
        }

        public float GetDistance(int indexFrom, int indexTo)
        {
            // evaluate grid position x,y float values
            // if the x is odd then the y is offset by half
            float x1 = GetGridX(indexFrom);
            // Even columns get +0.5, matching their lower screen position. With width 4, indices 0
            // and 1 give (0,0.5) and (1,0), so the distance is sqrt(1.25), about 1.118.
            float y1 = (((int)x1 % 2) == 0) ? GetGridY(indexFrom) + 0.5f : GetGridY(indexFrom);

            // same for target position
            float x2 = GetGridX(indexTo);
            var y2 = (((int)x2 % 2) == 0) ? GetGridY(indexTo) + 0.5f : GetGridY(indexTo);

            // Generic distance formulate- d = √[(x2 - x1)^2 + (y2 - y1)^2]
            float difx = x1 - x2;
            float dify = y1 - y2;

            return Mathf.Sqrt((difx * difx) + (dify * dify));
        }

        public int GetDirection(int origin, int target)
        {
            // Returns 0 when origin is negative or target is not listed as its neighbor.
            int dir = 0;
            if (origin >= 0)
            {
                var naughbors = neighborDirectionMap[origin];
                if (naughbors.ContainsKey(target))
                {
                    dir = naughbors[target];
                }
            }

            return dir;
        }

        public Vector2 GetScreenPos(int index)
        {
            var gridX = GetGridX(index);
            var gridY = GetGridY(index);
            var posX = GetScreenX(gridX);
            var posY = GetScreenY(gridY, gridX);

            return new Vector2(posX, posY);
        }

        public int FindFirstItemIndexWithComponent(LayerId layerId, int cid)
        {
            // All Find methods scan in row-major index order. They rely on GetItemAt returning the
            // placeholder, never null, for empty cells.
            for (int i = 0; i < count; i++)
            {
                var item = GetItemAt(layerId, i);
                if (item.HasComponent(cid))
                {
                    return i;
                }
            }
            return -1;
        }

        public List<int> FindItemIndicesWithComponent(LayerId layerId, int cid)
        {
            var indices = new List<int>();

            for (int i = 0; i < count; i++)
            {
                var item = GetItemAt(layerId, i);
                if (item.HasComponent(cid))
                {
                    indices.Add(i);
                }
            }

            return indices;
        }

        /// <summary>
        /// This is a lazy iterator, so the cells are read only while it is being enumerated.
        /// </summary>
        public IEnumerable<Entity> FindItemsWithComponent(LayerId layerId, int cid)
        {
            for (int i = 0; i < count; i++)
            {
                var item = GetItemAt(layerId, i);
                if (item.HasComponent(cid))
                {
                    yield return item;
                }
            }
        }

        public Entity FindFirstItemWithComponent(LayerId layerId, int cid)
        {
            for (int i = 0; i < count; i++)
            {
                var item = GetItemAt(layerId, i);
                if (item.HasComponent(cid))
                {
                    return item;
                }
            }
            // Returns null, not the placeholder, when nothing matches.
            return null;
        }

        public bool HasComponentAt(int index, int cid)
        {
            var items = GetItemsAt(index);
            for (var i = items.Count - 1; i >= 0; --i)
            {
                var item = items[i];
                if (item.HasComponent(cid))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsNullEntity(Entity entity)
        {
            // Reference comparison; a real null gives false.
            return _nonItem == entity;
        }

        public Entity GetFirstHitableItem(int index)
        {
            Entity hitable = null;

            var items = GetItemsAt(index);

            // Scans from the last layer toward the first. A hitable item is returned even if it
            // also stops hits, because that test comes first. A stopping item that cannot be hit
            // ends the search, so lower layers are shielded. The result is null when nothing
            // qualifies.
            for (var i = items.Count - 1; i >= 0; --i)
            {
                var currentItem = items[i];

                if (currentItem.HasAnyComponent(new int[] { CId.Hitpoints, CId.ActivateOnceOnHit }))
                {
                    hitable = currentItem;
                    break;
                }

                if (currentItem.HasComponent(CId.DestroyStopping) || currentItem.HasComponent(CId.HitStopping))
                {
                    break;
                }
            }

            return hitable;
        }
    }
}
