/*
 * Turns the activated cell and some of its neighbours into special items, each chosen at random as
 * a bullet or a bomb. For each neighbour, a magnet cover is deactivated first. The neighbour is
 * then kept if its item is a shotgun target and neither its field nor its cover blocks. Each kept
 * cell first gets its old item sucked toward a point above the activated cell and removed with
 * scoring. The special item is then set up on the entity found there and spat out later, with its
 * view held back until then. A separate shotgun entity plays the activation effect and is marked
 * for removal.
 */
using UnityEngine;
using Entitas;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.examples.signals;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class ActivateShotgunCompanion : ActivatePlaceSpecialCompanion
    {
        /// <summary>
        /// Maps the letter returned by GetRandomType to the case taken in InitSpecial's switch: 0
        /// builds a bomb and 1 builds a bullet.
        /// </summary>
        readonly static Dictionary<string, int> bps = new Dictionary<string, int>(2)
        {
            { "b" , 0 },
            { "s" , 1 }
        };

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IEntityCache entityCache { get; set; }

        [Inject]
        public AnimateDissolveItemSignal dissolveItem { get; set; }

        public override void Execute()
        {
            if (CanPlaceSpecial(activatedIndex))
            {
                // The activated cell is added without the CanSpawnSuperGem test, so it is always
                // converted once CanPlaceSpecial passes.
                List<int> setToSpecials = new List<int>() { activatedIndex };
                foreach (int neighbourIndex in board.neighborsIndices[activatedIndex])
                {
                    Entity cover = board.GetItemAt(LayerId.Covers, neighbourIndex);
                    // The magnet is handled before this cell's target test. CanSpawnSuperGem
                    // therefore reads the cover after PreventComponent has been applied to its
                    // Blocking component.
                    if (cover.HasComponent(CId.Magnet))
                    {
                        DeactivateMagnet(cover);
                    }
                    if (CanSpawnSuperGem(neighbourIndex))
                    {
                        setToSpecials.Add(neighbourIndex);
                    }
                }

                // For each cell the suck-in is queued at 1 s and the spit-out at 2.2 s, so the new
                // item appears 1.2 s after the old one starts leaving.
                foreach (int index in setToSpecials)
                {
                    HandleOldItem(index, 1f);
                    SpawnItem(index, 2.2f);
                }
                SpawnEffect();

                ActivatedCompanion();

                EnterRenderCompanionActivation();
            }
        }
        void HandleOldItem(int index, float delay)
        {
            Entity item = board.GetItemAt(LayerId.Items, index);

            ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            Vector2 taegetPosition = board.GetScreenPos(activatedIndex);
            ItemEvents.Event itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.SuckIntoRustySphereboom
            };
            // The target sits 270 units above the activated cell's screen position. SpawnItem uses
            // the same offset, so items leave toward and return from the same point.
            itemEvent.options.Add("targetPosition", new Vector3(taegetPosition.x, taegetPosition.y + 270, 0));
            itemEvent.delay = delay;
            itemEvents.events.Add(itemEvent);

            // The item is scored and removed from the board logic, while its view is kept for the
            // animation and no replacement item is spawned.
            removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options() { removeView = false, spawnItem = false });

            // An item without a Hitpoints component counts as having lost one hitpoint.
            int hitpoints = item.HasComponent(CId.Hitpoints) ? item.GetComponent<Hitpoints>(CId.Hitpoints).amount : 1;
            item.EnsureComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost).amount = hitpoints;
            item.EnsureComponent(CId.PreventFlyUpOnce);
        }

        void SpawnItem(int index, float delay)
        {
            Entity item = board.GetItemAt(LayerId.Items, index);

            // Clears whatever is on the entity before InitSpecial builds the new special on it, so
            // old components do not carry over.
            item.RemoveAllComponents();
            InitSpecial(item, index);
            Vector2 targetPosition = board.GetScreenPos(activatedIndex);
            ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.SpitOutRustySphereboom
            };
            itemEvent.options.Add("targetPosition", new Vector3(targetPosition.x, targetPosition.y + 270, 0));
            itemEvent.delay = delay;
            itemEvents.events.Add(itemEvent);
            // The item view is not added at once; DelayedAddItemView carries the same delay as the
            // spit-out event so the view appears with that animation.
            item.PreventComponent(CId.AddItemView);
            DelayedAddItemView delayedAddItemView = item.AddComponent<DelayedAddItemView>(CId.DelayedAddItemView);
            delayedAddItemView.delay = delay;
        }

        void SpawnEffect()
        {
            Entity source = entityCache.CreateEntity();

            itemFactory.InitShotgun(source, activatedIndex);
            ItemEvents itemEvents = source.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.Activated
            };
            itemEvents.events.Add(itemEvent);
            // The effect entity exists only to carry the Activated event and is marked for removal
            // right after.
            source.AddComponent(CId.ToBeRemoved);

        }
        void AttachViewEvent(Entity item)
        {
            ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            // Queues a TintSplash event with no options or delay.
            ItemEvents.Event itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.TintSplash
            };
            itemEvents.events.Add(itemEvent);
        }

        bool CanSpawnSuperGem(int index)
        {
            Entity field = board.GetItemAt(LayerId.Fields, index);
            Entity item = board.GetItemAt(LayerId.Items, index);
            Entity cover = board.GetItemAt(LayerId.Covers, index);
            // All three layers are read at the same index. The cell qualifies only if its item is
            // a shotgun target and both field and cover lack Blocking.
            return item.HasComponent(CId.ShotgunCompanionTarget) &&
                !field.HasComponent(CId.Blocking) &&
                !cover.HasComponent(CId.Blocking);
        }
        private static void DeactivateMagnet(Entity cover)
        {
            // Stops the magnet cover from blocking swaps and the cell, then queues its Deactivated
            // event after the cover's base delay.
            cover.PreventComponent(CId.SwapBlocking);
            cover.PreventComponent(CId.Blocking);
            ItemEvents itemEvents = cover.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.Deactivated
            };
            itemEvent.AddBaseDelay(cover);
            itemEvents.events.Add(itemEvent);
        }

        protected override void InitSpecial(Entity item, int index)
        {
            string bulletType = GetRandomType();
            // A null or unmapped type falls back to case 1, a bullet.
            switch (bulletType != null && bps.ContainsKey(bulletType) ? bps[bulletType] : 1)
            {
                case 1:
                    itemFactory.InitBullet(item, index);
                    break;
                case 0:
                    itemFactory.InitBomb(item, index);
                    break;
            }
        }
        private string GetRandomType()
        {
            // A roll at or below shotgunBulletProbability yields "s" (bullet), otherwise "b"
            // (bomb). Example: with a probability of 0.3, a roll of 0.25 gives a bullet and a roll
            // of 0.5 gives a bomb.
            return Alsanor.Utils.SeededRandom.NextFloat() <= settings.shotgunBulletProbability ? "s" : "b";
        }
    }
}
