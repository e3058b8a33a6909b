/*
 * Re-rolls the color of climbers that currently sit in a combo. It uses the injected climber
 * indices, or every climber on the board when none were injected. For each climber it looks for
 * combos at that one index and, while any exist, gets a random round color, removes one climber
 * from the item counter, re-initializes the climber with that color and looks again.
 */
using UnityEngine;
using strange.extensions.command.impl;
using System.Collections.Generic;
using strange.extensions.promise.api;

namespace Alsanor.Futurama
{
    public class CheckClimberColors : Command
    {
        [Inject] public List<int> climberIndices { get; set; }

        [Inject] public IItemFactory itemFactory { get; set; }
        [Inject] public IItemHelper itemHelper { get; set; }
        [Inject] public IItemCounter itemCounter { get; set; }
        [Inject] public IRound round { get; set; }
        [Inject] public IBoard board { get; set; }

        [Inject] public IFindCombosHelper findCombosHelper { get; set; }


        public override void Execute()
        {
            if (climberIndices == null)
            {
                climberIndices = itemHelper.GetIndices(ItemTypeId.Climber);
            }
            List<Combo> combos = new List<Combo>();
            foreach (int i in climberIndices)
            {

                Entitas.Entity climber = board.GetItemAt(LayerId.Items, i);
                var idx = new List<int>();
                idx.Add(i);
                findCombosHelper.Execute(combos, idx, true);
                // The loop tries at most 20 colors, so a climber can still end up in a combo. The
                // list is cleared before each recheck so only the latest search counts.
                for (int counter = 20; counter > 0 && combos.Count > 0; counter--)
                {
                    combos.Clear();
                    ColorId newColor = round.GetRandomColor();
                    itemCounter.RemoveItem(ItemTypeId.Climber.ToString());
                    itemFactory.InitClimber(climber, i, newColor);
                    findCombosHelper.Execute(combos, idx, true);
                }
            }
        }
    }
}
