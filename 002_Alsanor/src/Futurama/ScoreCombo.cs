/*
 * Gives a combo's whole score to its center item and strips scoring from the rest of the combo.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class ScoreCombo : strange.extensions.command.impl.Command
    {
        [Inject]
        public Combo combo { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IBoard board { get; set; }

        public override void Execute()
        {
            var size = combo.items.Count;
            // Score grows with the square of the combo size, e.g. 4 items with scoreComboItem 10
            // give 4*4*10 = 160.
            var score = size * size * settings.scoreComboItem;

            for (var i = 0; i < size; ++i)
            {
                var index = combo.items[i];
                // An item is expected at every combo index on the Items layer, since it is used
                // without a null check.
                var item = board.GetItemAt(LayerId.Items, index);

                if (index == combo.center)
                {
                    item.EnsureComponent<ScoringValue>(CId.ScoringValue).amount = score;
                }
                else
                {
                    // Non-center items give up ScoringValue and ToBeScored, so the combo is scored
                    // once through the center.
                    item.PreventComponent(CId.ScoringValue);
                    item.PreventComponent(CId.ToBeScored);
                }
            }
        }
    }
}
