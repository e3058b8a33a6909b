/*
 * Starts a lightning-bolt effect from an origin entity to the cells in colorIndices, timed from
 * the origin's base delay. The origin gets an event of the injected id carrying the cells' screen
 * positions and the color. Each target item is moved to the swap sorting layer. Every non-empty
 * entity in those cells gets its delay component set to 0.8 s after the origin's base delay, so
 * the cells react once the bolt has played.
 */
using UnityEngine;
using System.Collections.Generic;
using Alsanor.Unity;
using Entitas;
using strange.extensions.command.impl;
using Alsanor.Unity.Attributes;
using strange.extensions.injector.api;
using strange.extensions.context.api;

namespace Alsanor.Futurama
{
    public class ShowLightningBoltEffect : Command
    {
        const float GEMS_DISSOLVE_DELAY = 0.8f;

        [Inject]
        public ItemEventId itemEventId { get; set; }

        [Inject]
        public Entity origin { get; set; }

        [Inject]
        public List<int> colorIndices { get; set; }

        [Inject]
        public ColorId colorId { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IColors colors { get; set; }

        public override void Execute()
        {
            // Origins without a base delay start the effect immediately.
            float baseDelay = 0.0f;
            if (origin.HasComponent(CId.ItemEventsBaseDelay))
            {
                baseDelay = origin.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
            }

            ItemEvents itemEventsComponent =
                origin.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event itemEvent = new ItemEvents.Event
            {
                id = itemEventId
            };
            // The coordinates follow the order of colorIndices, and an empty list gives an empty
            // coordinate list.
            itemEvent.options["coordinates"] = GatherEffectCoordinates(colorIndices);
            itemEvent.options["color"] = colors.GetColor(colorId);
            itemEvent.delay = baseDelay;

            itemEventsComponent.events.Add(itemEvent);

            SetItemsSortingLayer(colorIndices);

            // Example: an origin base delay of 0.3 gives every affected entity a delay of 1.1 s.
            AddAnimationDelay(colorIndices, baseDelay + GEMS_DISSOLVE_DELAY,
                              CId.ItemEventsBaseDelay);
        }

        protected List<Vector3> GatherEffectCoordinates(
            List<int> affectedIndices)
        {
            List<Vector3> coordinates = new List<Vector3>();
            for (int i = 0, iMax = affectedIndices.Count; i < iMax; ++i)
            {
                int index = affectedIndices[i];
                coordinates.Add(board.GetScreenPos(index));
            }
            return coordinates;
        }

        private void SetItemsSortingLayer(List<int> affectedIndices)
        {
            for (int i = 0, iMax = affectedIndices.Count; i < iMax; ++i)
            {
                // Only the items layer is moved to ItemsSwap; fields and covers keep their sorting
                // layer.
                Entity item = board.GetItemAt(LayerId.Items, affectedIndices[i]);
                ItemEvents itemEventsComponent = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
                ItemEvents.Event itemEvent = new ItemEvents.Event
                {
                    id = ItemEventId.SetSortingLayer
                };
                itemEvent.options["target_layer"] = LayerId.ItemsSwap;
                itemEventsComponent.events.Add(itemEvent);
            }
        }

        /// <summary>
        /// Sets the delay component with the given id on every entity at each index, skipping
        /// entities marked Empty. It overwrites any earlier value and returns the delay it applied.
        /// </summary>
        protected float AddAnimationDelay(List<int> affectedIndices, float delay,
                                          int delayComponent)
        {
            for (int i = 0, iMax = affectedIndices.Count; i < iMax; ++i)
            {
                int index = affectedIndices[i];
                IList<Entity> items = board.GetItemsAt(index);
                for (int j = 0; j < items.Count; ++j)
                {
                    Entity item = items[j];
                    if (!item.HasComponent(CId.Empty))
                    {
                        Delay delayC = item.EnsureComponent<Delay>(delayComponent);
                        delayC.delay = delay;
                    }
                }
            }
            return delay;
        }
    }
}
