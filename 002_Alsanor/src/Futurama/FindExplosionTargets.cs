/*
 * Collects the board indices hit by an explosion, working ring by ring outward from the origin.
 * Blocking cells directly next to the origin shadow the cells behind them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class FindExplosionTargets : strange.extensions.command.impl.Command
    {
        [Inject]
        public List<int> targetIndicies { get; set; }

        [Inject]
        public FindExplosionTargets.Arguments arguments { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        public override void Execute()
        {
            var neighborsToSkipCollection = new HashSet<int>();

            // Each entry is one ring of indices; the loop treats entry 0 as the innermost ring.
            var neighbors = board.GetNeighborIndicesInRadius(arguments.origin, arguments.radius);

            for (int circleIndex = 0; circleIndex < neighbors.Count; ++circleIndex)
            {
                var circle = neighbors[circleIndex];

                for (var itemIndex = 0; itemIndex < circle.Count; ++itemIndex)
                {
                    var index = circle[itemIndex];

                    // blocking items stop collecting the neighbors behind them
                    var isBlocking = itemHelper.IsBlockingShootingAndExplosion(index);

                    // Only blockers in the first ring cast a shadow. Blockers in outer rings are
                    // still targeted but do not hide anything.
                    if (isBlocking && circleIndex == 0)
                    {
                        // block collecting the neighbors behind the blocking item
                        var direction = board.GetDirection(arguments.origin, index);
                        // The cell straight behind the blocker and its two side neighbors are
                        // skipped. E.g. direction 0 gives sides 5 and 1, and direction 5 gives 4
                        // and 0.
                        var leftUpIndex = ( direction - 1 + 6) % 6;
                        var rightUpIndex = ( direction + 1) % 6;

                        neighborsToSkipCollection.Add(board.GetNeighborIndex(index, direction));
                        neighborsToSkipCollection.Add(board.GetNeighborIndex(index, leftUpIndex));
                        neighborsToSkipCollection.Add(board.GetNeighborIndex(index, rightUpIndex));
                    }

                    // Because the skip set only grows, a shadow affects cells that are checked
                    // later. The blocker itself is added unless an earlier blocker already
                    // shadowed it.
                    if (!neighborsToSkipCollection.Contains(index))
                    {
                        targetIndicies.Add(index);
                    }
                }
            }
        }

        public class Arguments
        {
            public int origin;
            public int radius;
        }
    }
}
