/*
 * Collects the board indices hit by a shooting item, walking board lines from a start index in one
 * or more hex directions. The kind of source decides which lines are walked: a Bullet walks one
 * line both ways, and a BulletBomb adds the two parallel lines next to it. A BulletStar walks
 * three directions both ways, and a cannon walks forward only. Each walk stops at the first
 * blocking cell, which is still included.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Futurama
{
    public class FindShootingTargets : strange.extensions.command.impl.Command
    {
        [Inject]
        public List<int> targetIndicies { get; set; }

        [Inject]
        public FindShootingTargets.Arguments arguments { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        public override void Execute()
        {
            switch (arguments.sourceType)
            {
                case ItemTypeId.Bullet:
                    CollectIndices(arguments.startIndex, arguments.direction, targetIndicies, arguments.startItemCanBlockForwardCollection);
                    break;
                case ItemTypeId.BulletBomb:
                    CollectIndices(arguments.startIndex, arguments.direction, targetIndicies, arguments.startItemCanBlockForwardCollection);

                    // The side lines are seeded from the indices collected so far, so the main
                    // line must be collected first.
                    var indexListCollectorCallee = CollectNeighborLineIndices(arguments.direction, -1, targetIndicies);
                    var indexListCollectorCaller = CollectNeighborLineIndices(arguments.direction, 1, targetIndicies);

                    targetIndicies.AddRange(indexListCollectorCallee);
                    targetIndicies.AddRange(indexListCollectorCaller);
                    break;
                case ItemTypeId.BulletStar:
                    // Directions 0, 1 and 2, each also walked in its opposite direction, give
                    // three lines through the start.
                    for (int i = 0; i < 3; ++i)
                    {
                        CollectIndices(arguments.startIndex, i, targetIndicies, false);
                    }
                    break;
                case ItemTypeId.Cannon:
                case ItemTypeId.CannonGem:
                    this.CollectInDirection(arguments.startIndex, arguments.direction, targetIndicies, arguments.startItemCanBlockForwardCollection);
                    break;
                default:
                    Log.Error("UNKNOWN SHOOTING SOURCE " + arguments.sourceType, string.Empty);
                    break;
            }
        }

        protected void CollectIndices(int start, int direction, IList<int> indices, bool startItemCanBlockForwardCollection = false)
        {
            this.CollectInDirection(start, direction, indices, startItemCanBlockForwardCollection);

            var backwardDirection = BoardNeighbors.OPPOSITE_OF(direction);

            // The backward walk never lets the start item block.
            this.CollectInDirection(start, backwardDirection, indices);
        }

        protected void CollectInDirection(int start, int direction, IList<int> indices, bool startItemCanBlock = false)
        {
            // The walk ends when GetNeighborIndex returns a negative index, i.e. there is no
            // neighbor in that direction.
            for (int index = start; index >= 0; index = board.GetNeighborIndex(index, direction))
            {
                // Indices already in the list are not added again, so overlapping walks do not
                // duplicate cells.
                if (!indices.Contains(index))
                {
                    indices.Add(index);
                }

                // A blocking cell is added and then ends the walk. The start cell blocks only when
                // startItemCanBlock is set.
                if ((index != start || startItemCanBlock) && itemHelper.IsBlockingShootingAndExplosion(index))
                {
                    break;
                }
            }
        }

        private IList<int> CollectNeighborLineIndices(int direction, int offset, IList<int> indices)
        {
            var neighborLineIndices = new List<int>();

            var validIndex = -1;
            // The side direction is the main direction turned by the offset, wrapped into 0–5;
            // e.g. direction 0 with offset -1 gives 5. The first collected index that has a
            // neighbor there seeds the side line.
            for (var i = 0; validIndex < 0 && i < indices.Count; ++i)
            {
                var neighborDirection = (direction + offset + 6) % 6;
                validIndex = board.GetNeighborIndex(indices[i], neighborDirection);
            }

            // If no collected index has a neighbor in that direction, an empty list is returned.
            if (validIndex >= 0)
            {
                // The side line is walked both ways along the main direction, and its start cell
                // may block.
                CollectIndices(validIndex, direction, neighborLineIndices, true);
            }

            return neighborLineIndices;
        }

        public class Arguments
        {
            public ItemTypeId sourceType;
            public int startIndex;
            public int direction;
            public bool startItemCanBlockForwardCollection;
        }
    }
}
