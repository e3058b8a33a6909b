/*
 * Builds an ObjectiveScored record for one scored item. The record holds the item's type, color,
 * hitpoints, screen position, view and event delay, plus the target and collected amounts of the
 * objective it counts toward. The record is handed back through the injected ReturnValue.
 */
using UnityEngine;
using Alsanor.Utils.Math;
using System.Linq;

namespace Alsanor.Futurama
{
    public class CreateObjectiveScored : strange.extensions.command.impl.Command
    {
        [Inject]
        public ObjectiveScored.Type objectiveType { get; set; }
        [Inject]
        public Entitas.Entity item { get; set; }

        [Inject]
        public ReturnValue<ObjectiveScored> objectiveScored { get; set; }

        [Inject]
        public IColors colors { get; set; }

        [Inject]
        public IObjectives objectives { get; set; }

        [Inject]
        public IRoundStats roundStats { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IScore score { get; set; }

        public override void Execute()
        {
            var target = 0;
            var collected = 0;

            var color = item.HasComponent(CId.ItemColor)
                ? item.GetComponent<ItemColor>(CId.ItemColor).id
                : ColorId.None;

            // Reported hitpoints are the component amount plus one, e.g. an amount of 2 gives 3.
            // Items without Hitpoints report 0.
            var hitpoints = item.HasComponent(CId.Hitpoints)
                ? item.GetComponent<Hitpoints>(CId.Hitpoints).amount + 1
                : 0;

            var type = item.HasComponent(CId.ItemType)
                ? item.GetComponent<ItemType>(CId.ItemType).id
                : ItemTypeId.None;

            switch (objectiveType)
            {
                case ObjectiveScored.Type.Color:
                    // The first color condition whose color set contains the item's color is used,
                    // and the break leaves the loop there. Collected is counted over that
                    // condition's whole color set.
                    foreach (var win in objectives.colorWinningConditions)
                    {
                        if (win.colors.Contains(color))
                        {
                            target = win.amount;
                            collected = roundStats.GetAmountCollected(win.colors);
                            break;
                        }
                    }
                    break;
                case ObjectiveScored.Type.Item:
                    // Types with no winning condition keep target and collected at 0.
                    if (objectives.typeWinningConditions.ContainsKey(type))
                    {
                        target = objectives.typeWinningConditions[type];
                        collected = roundStats.GetAmountCollected(type);
                    }
                    break;
            }

            // BoardPosition is read without a check, so the item must carry one.
            var index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
            Vector3 pos = board.GetScreenPos(index);
            var view = item.HasComponent(CId.ViewComponent) ? item.GetComponent<ViewComponent>(CId.ViewComponent).view : null;
            // The delay is 0 when the item has no ItemEventsBaseDelay component.
            var delay = !item.HasComponent(CId.ItemEventsBaseDelay) ? 0.0f : item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;

            objectiveScored.value = new ObjectiveScored
            {
                objectiveType = objectiveType,
                itemType = type,
                color = color,
                hitpoints = hitpoints,
                startPosition = new Vector2<float>
                {
                    x = pos.x,
                    y = pos.y
                },
                itemView = view,
                delay = delay,
                target = target,
                collected = collected,
                flyUp = !item.HasComponent(CId.PreventFlyUpOnce),
                objectiveFlyUpDuration = settings.progressive.current.objectiveFlyUpDuration,
                objectiveFlyUpOffset = settings.progressive.current.objectiveFlyUpOffset
            };

            // PreventComponent is called on PreventFlyUpOnce after flyUp has been read from it.
            item.PreventComponent(CId.PreventFlyUpOnce);
        }
    }
}
