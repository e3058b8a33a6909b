/*
 * Builds the ObjectiveScored record for the minimum-score objective and returns it through the
 * injected ReturnValue. Its target is the minimum score and its collected value is the current
 * score.
 */
using UnityEngine;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
    public class CreateScoreObjectiveScored : strange.extensions.command.impl.Command
    {
        [Inject]
        public ReturnValue<ObjectiveScored> objectiveScored { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IScore score { get; set; }

        [Inject]
        public IObjectives objectives { get; set; }

        public override void Execute()
        {
            var target = objectives.minScoreWinningCondition;
            var collected = score.amount;

            // There is no item behind this record, so it has no type, color, view or start
            // position, and flyUp is false.
            objectiveScored.value = new ObjectiveScored
            {
                objectiveType = ObjectiveScored.Type.Score,
                itemType = ItemTypeId.None,
                color = ColorId.None,
                hitpoints = 0,
                itemView = null,
                delay = 0.0f,
                target = target,
                collected = collected,
                flyUp = false
            };
        }
    }
}
