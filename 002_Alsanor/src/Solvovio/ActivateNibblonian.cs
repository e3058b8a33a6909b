/*
 * Places a nibblonian. The replaced cell is eaten through EatItemSignal, and the item is rebuilt
 * as a nibblonian with an Appear event. It then joins the shared nibblonian.items collection,
 * which is capped at settings.maxNibblonianCount, and every listed nibblonian is flagged
 * ToMoveNibblonian. EatItem eats one cell: it processes the Fields, Items and Covers entities in
 * that order, then puts a new empty item in the Items layer.
 */
using Entitas;
using strange.extensions.injector.api;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class ActivateNibblonian : ActivatePlaceSpecialCompanion
    {
        [Inject]
        public EatItemSignal eatItem { get; set; }

        [Inject]
        public IEntityCache entityCache { get; set; }

        [Inject]
        public INibblonian nibblonian { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public RemoveAndScoreItemSignal scoreAndRemove { get; set; }
    
        protected override void HandleOldItem(Entity item, int index)
        {
            // Only targetIndex is set, so sourceIndex stays -1 and delay stays 0.
            eatItem.Dispatch(new EatItemOptions { targetIndex = index});
        }

        protected override void InitSpecial(Entity item, int index)
        {
            itemFactory.InitNibblonian(item, index);
            // Runs before the add, so the Appear id is the count before this nibblonian joins:
            // with two already listed it gets 2.
            AttachViewEvent(item);

            nibblonian.items.Add(item);

            // Once the count exceeds the limit, the entry returned by Pop is removed with its view
            // and without spawning a replacement.
            if (nibblonian.items.Count > settings.maxNibblonianCount)
            {
                var last = nibblonian.items.Pop();
                scoreAndRemove.Dispatch(last, new RemoveAndScoreItem.Options{removeView = true, spawnItem = false});
            }
            
            EnsureAllNibblonianAreMoved();
        }

        private void EnsureAllNibblonianAreMoved()
        {
            foreach (var entity in nibblonian.items)
            {
                entity.EnsureComponent(CId.ToMoveNibblonian);
            }
        }

        private void AttachViewEvent(Entity item)
        {
            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

            var eventItem = new ItemEvents.Event
            {
                id = ItemEventId.Appear,
                options =
                {
                    ["id"] = nibblonian.items.Count
                }
            };
    
            itemEvents.events.Add(eventItem);

        }
    }
}

namespace Alsanor.Solvovio
{
    public class EatItemOptions
    {
        /// <summary>
        /// -1 marks an unset index; EatItem copies sourceIndex into an activated item's fromIndex.
        /// </summary>
        public int sourceIndex = -1;
        public int targetIndex = -1;
        public float delay;
    }

    public class EatItem : strange.extensions.command.impl.Command
    {
        [Inject]
        public EatItemOptions options { get; set; }

        [Inject]
        public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public HitItemSignal hitItem { get; set; }

        [Inject]
        public IEntityCache entityCache { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        [Inject]
        public ScoreItemHitsSignal scoreItemHits { get; set; }

        public override void Execute()
        {
            EatLayer(board.GetItemAt(LayerId.Fields, options.targetIndex));
            EatLayer(board.GetItemAt(LayerId.Items, options.targetIndex));
            EatLayer(board.GetItemAt(LayerId.Covers, options.targetIndex));

            var emptyEntity = entityCache.CreateEntity();
            itemFactory.InitEmptyItem(emptyEntity, options.targetIndex, LayerId.Items);
            // The Items layer entry is replaced by a new empty item only after all three layers
            // have been processed.
            board.SetItemAt(LayerId.Items, emptyEntity, options.targetIndex);
        }

        /// <summary>
        /// Activatable entities are hit rather than removed. Entities eatable by a nibblonian are
        /// removed without their view, so an AnimatedHide can play after options.delay. Their full
        /// hitpoints (or 1 without Hitpoints) are registered as lost.
        /// </summary>
        private void EatLayer(Entity item)
        {
            if (item.HasComponent(CId.Activatable))
            {
                const bool preventDissolveSounds = false;
                hitItem.Dispatch(item, preventDissolveSounds);

                Activated activated = item.GetComponent<Activated>(CId.Activated);
                if (activated != null)
                {
                    // Prevent item splitting because of zombies
                    activated.fromIndex = options.sourceIndex;
                }
            }

            else if (item.HasComponent(CId.EatableByNibblonian))
            {
                // An entity without ScoringValue gets a destroying Damage at the option delay and
                // is scored by hits before removal.
                if (!item.HasComponent(CId.ScoringValue))
                {
                    item.EnsureComponent<Delay>(CId.ItemEventsBaseDelay).delay = options.delay;

                    item.EnsureComponent<Damage>(CId.Damage).destroy = true;
                    scoreItemHits.Dispatch(item);
                }

                removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options{removeView = false, spawnItem = false});

                var itemEvent = new ItemEvents.Event
                {
                    id = ItemEventId.AnimatedHide,
                    delay = options.delay
                };
                item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(itemEvent);

                int removeHitAmount = item.HasComponent(CId.Hitpoints) ? item.GetComponent<Hitpoints>(CId.Hitpoints).amount : 1;
                item.EnsureComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost).amount = removeHitAmount;
            }

            // Runs for every entity passed in, whether or not either branch above applied.
            if (item.HasComponent(CId.Spawning))
            {
                item.EnsureComponent(CId.PreventItemSpawning);
            }
        }
    }
}
