/*
 * The spider entity gives up Spider and takes SpiderMoveStart, which ChooseNeighbor treats as
 * occupied. The target cage inherits Spider, ActivateOnDeath, the same Reloadable, and a fresh
 * one-shot Exploding. The old entity queues a MoveSpider event for the view and a HandOverSubView
 * that HandOverSubViewSystem resolves once the cage has a view. A cage gains at most one hitpoint
 * per move and stops growing at 5.
 */
using System.Collections.Generic;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    /// <summary>
    /// Moves a spider onto a neighbouring cage or uncovered cell, building or upgrading a cage there and
    /// moving its explode, death and reload behaviour to that cage. With no target it strengthens
    /// the cage on its own cell.
    /// </summary>
    public class MoveSpiderSystem : SolvovioSystem
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IEntityCache entityCache { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        /// <summary>
        /// Passed to the view as the length of the MoveSpider animation.
        /// </summary>
        private const float SPIDER_MOVE_DURATION = 1f;

        protected override int[] GetTypeIds()
        {
            return new[]
                {
                    CId.Spider,
                    CId.ToMoveSpider
                };
        }

        protected override void Process(Entity item)
        {
            int spiderIndex = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
            int idTarget = ChooseNeighbor(spiderIndex);
            // ToMoveSpider is removed before anything else, so each request is handled exactly
            // once, whether or not a target exists.
            item.RemoveComponent(CId.ToMoveSpider);

            if(idTarget >= 0)
            {
                item.RemoveComponent(CId.Spider);
                item.AddComponent(CId.SpiderMoveStart);

                Entity cage = SpawnOrUpgradeCage(idTarget);

                item.RemoveComponent(CId.Exploding);
                item.RemoveComponent(CId.ActivateOnDeath);
                // The Reloadable instance is read before removal and attached to the cage, so its
                // reload state carries over unchanged.
                var reloadable = item.GetComponent<Reloadable>(CId.ReloadingAfterSwap);
                item.RemoveComponent(CId.ReloadingAfterSwap);

                cage.AddComponent(CId.Spider);
                cage.AddComponent(CId.ActivateOnDeath);
                cage.AddComponent(CId.ReloadingAfterSwap, reloadable);

                // An amount of 1 and radius of 1 mean ExplodingSystem blasts once, destroys the
                // cage and plays the single bomb sound.
                Exploding exploding = cage.AddComponent<Exploding>(CId.Exploding);
                exploding.amount = 1;
                exploding.radius = 1;

                ItemEvents events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
                ItemEvents.Event itemEvent = new ItemEvents.Event
                {
                    id = ItemEventId.MoveSpider
                };
                itemEvent.options["targetPosition"] = board.GetScreenPos(idTarget);
                itemEvent.options["targetView"] = cage.GetComponent<ViewComponent>(CId.ViewComponent).view;
                itemEvent.options["duration"] = SPIDER_MOVE_DURATION;
                events.events.Add(itemEvent);

                HandOverSubView handOverSubView = item.AddComponent<HandOverSubView>(CId.HandOverSubView);
                handOverSubView.handOverTarget = cage;
            }
            else
            {
                // Without a neighbour target, the spider's own cell gains a hitpoint on its cage,
                // or gets a new cage.
                SpawnOrUpgradeCage(spiderIndex);
            }
        }

        /// <summary>
        /// Returns -1 when there is no target. Cages already at 5 hitpoints or more are used only
        /// when no other cage or uncovered cell is free.
        /// </summary>
        private int ChooseNeighbor(int index)
        {
            List<int> neighborIndices = new List<int>(board.GetNeighborIndices(index));

            List<int> cagedIndices = new List<int>();
            // Iterating backwards lets RemoveAt drop entries without shifting the ones not yet
            // visited.
            for(int i = neighborIndices.Count - 1; i >= 0; i--)
            {
                int neighborIndex = neighborIndices[i];
                Entity neighborItem = board.GetItemAt(LayerId.Items, neighborIndex);
                if(!neighborItem.HasComponent(CId.TargetableBySpider))
                {
                    neighborIndices.RemoveAt(i);
                    continue;
                }

                Entity neighborCover = board.GetItemAt(LayerId.Covers, neighborIndex);
                ItemTypeId type = neighborCover.GetComponent<ItemType>(CId.ItemType).id;
                if(type == ItemTypeId.Caged)
                {
                    // A cage that already holds a spider, or one being left by a spider mid-move,
                    // is never a target.
                    if(neighborCover.HasComponent(CId.Spider)
                       || neighborCover.HasComponent(CId.SpiderMoveStart))
                    {
                        neighborIndices.RemoveAt(i);
                    }
                    else if(neighborCover.GetComponent<Hitpoints>(CId.Hitpoints).amount >= 5)
                    {
                        cagedIndices.Add(neighborIndex);
                        neighborIndices.RemoveAt(i);
                    }
                }
                else if(type != ItemTypeId.Empty)
                {
                    neighborIndices.RemoveAt(i);
                }
            }

            if(neighborIndices.Count == 0)
            {
                if(cagedIndices.Count > 0)
                {
                    neighborIndices = cagedIndices;
                }
                else
                {
                    return -1;
                }
            }

            // Picks uniformly among the remaining candidates using the seeded generator, so
            // results follow the game's seed.
            return neighborIndices[SeededRandom.NextInt(neighborIndices.Count)];
        }

        /// <summary>
        /// An existing cage below 5 gains one hitpoint and queues a HitpointsChanged event after a
        /// delay of 1. Example: 3 becomes 4, with hitpoints 4 and hitpointsStart 3. A cage at 5 or
        /// more is returned unchanged. Any other cover is replaced by a new 1-hitpoint caged cover
        /// whose view is added after a delay of 1.
        /// </summary>
        private Entity SpawnOrUpgradeCage(int targetIndex)
        {
            Entity cage = board.GetItemAt(LayerId.Covers, targetIndex);

            // create/update event for cages
            if(cage.GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Caged)
            {
                Hitpoints hp = cage.GetComponent<Hitpoints>(CId.Hitpoints);
                if(hp.amount < 5)
                {
                    hp.amount += 1;
                    Dictionary<string, object> options = new Dictionary<string, object>() {
                        { "hitpoints", hp.amount },
                        { "hitpointsStart", hp.amount - 1 }
                    };
                    ItemEvents events = cage.EnsureComponent<ItemEvents>(CId.ItemEvents);
                    ItemEvents.Event itemEvent = new ItemEvents.Event()
                    {
                        id = ItemEventId.HitpointsChanged,
                        options = options,
                        delay = 1f
                    };
                    events.events.Add(itemEvent);
                }
            }
            else // if not cage yet turn it into one
            {
                cage = entityCache.CreateEntity();
                itemFactory.InitCagedCover(cage, targetIndex, false, 1, string.Empty);
                board.SetItemAt(LayerId.Covers, cage, targetIndex);
                cage.PreventComponent(CId.AddItemView);
                DelayedAddItemView delayedAddItemView = cage.AddComponent<DelayedAddItemView>(CId.DelayedAddItemView);
                delayedAddItemView.delay = 1f;
            }
            return cage;
        }
    }
}
