/*
 * Handles entities that are on the board, exploding and activated. It hits every layer of the
 * bomb's own cell, has a signal fill the list of cells within the radius, schedules the blast
 * animation, and hits each of those cells. Exploding.amount counts the explosions left. While it
 * stays positive the bomb goes back to Triggered for another blast. Once it reaches zero it loses
 * Exploding and is marked for destruction through Damage. Activation events and a sound share the
 * item's base delay, or 0 when it has none.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class ExplodingSystem : SolvovioSystem
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public HitCollateralSignal hitCollateral { get; set; }

        [Inject]
        public HitAllLayersSignal hitAllLayers { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IAnimationHelper animationHelper { get; set; }

        [Inject]
        public FindExplosionTargetsSignal findExplodingTargets { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[]
            {
                CId.BoardPosition,
                CId.Exploding,
                CId.Activated
            };
        }

        protected override void Process(Entity item)
        {
            item.PreventComponent(CId.AutoMerging);
            Exploding exploding = item.GetComponent<Exploding>(CId.Exploding);
            int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
            // The bomb's own cell is hit first, with destroyAllLayers passed through.
            hitAllLayers.Dispatch(index, exploding.destroyAllLayers);
            // The count drops before the branch below. An amount of 2 becomes 1 and re-arms the
            // bomb. An amount of 1 becomes 0 and destroys it.
            exploding.amount -= 1;

            List<int> targets = new List<int>();
            // The signal's handler fills the targets list in place.
            findExplodingTargets.Dispatch(targets, new FindExplosionTargets.Arguments{ origin = index, radius = exploding.radius });

            float explosionDelay = 0;
            if(item.HasComponent(CId.ItemEventsBaseDelay))
            {
                explosionDelay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
            }

            // The animation is keyed to the origin cell and target cells and offset by both the
            // configured bomb delay and the item's base delay.
            animationHelper.AddDelayedAnimation(index, targets, settings.view.bombAnimationDelay, explosionDelay);

            foreach(int targetIndex in targets)
            {
                hitCollateral.Dispatch(targetIndex, exploding.destroyAllLayers);
            }

            ItemEvents events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event activatedEvent = new ItemEvents.Event
            {
                id = ItemEventId.Activated,
                delay = explosionDelay
            };
            events.events.Add(activatedEvent);
            if(exploding.amount > 0)
            {
                var triggeredEvent = new ItemEvents.Event
                {
                    id = ItemEventId.Triggered,
                    delay = explosionDelay
                };
                // Triggered is inserted at index 0 so it comes before the Activated event added
                // above.
                events.events.Insert(0, triggeredEvent);

                // Swapping Activated for Triggered takes the bomb out of this system's match until
                // it is activated again. Preventing Damage keeps it on the board between blasts.
                item.RemoveComponent(CId.Activated);
                item.AddComponent(CId.Triggered);
                item.PreventComponent(CId.Damage);
            }
            else
            {
                item.RemoveComponent(CId.Exploding);

                // Hitpoints is ensured next to Damage with destroy set. PlaySoundAtLayerHitSystem
                // matches on both, and the destroy flag makes it choose the destroy sound when the
                // entity has one.
                item.EnsureComponent<Hitpoints>(CId.Hitpoints);
                item.EnsureComponent<Damage>(CId.Damage).destroy = true;
            }

            PlaySound playBomb = item.EnsureComponent<PlaySound>(CId.PlaySound);
            // A radius of 1 or less plays the bomb sound; anything bigger (the double bomb) plays the
            // double-bomb one.
            playBomb.audioId = exploding.radius <= 1 ? AudioId.Bomb : AudioId.Doublebomb;
            playBomb.delay = explosionDelay;
        }
    }
}
