/*
 * Places a special item by building a bullet star on it, queuing its companion-spawn event and
 * marking it as Activated.
 */
using UnityEngine;
using Entitas;
using Alsanor.Unity.Attributes;
using Alsanor.Utils;
using strange.extensions.injector.api;
using strange.examples.signals;

namespace Alsanor.Futurama
{
    public class ActivateStarDroidCompanion : ActivatePlaceSpecialCompanion
    {
        protected override void InitSpecial(Entity item, int index)
        {
            itemFactory.InitBulletStar(item, index);
            ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            itemEvents.events.Add(new ItemEvents.Event
            {
                id = ItemEventId.BulletStarCompanionSpawn
            });
            item.AddComponent<Activated>(CId.Activated);
        }
    }
}
