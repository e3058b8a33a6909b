/*
 * Builds the per-objective progress list for the current round and also stores it in the
 * last-round statistics. Entries come in a fixed order: first one per type condition, then one per
 * color condition, then a score entry in hard mode.
 */
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class GetObjectiveProgress : strange.extensions.command.impl.Command
    {
        [Inject]
        public ReturnValue<List<ObjectiveProgress>> objectiveProgress { get; set; }

        [Inject]
        public IRoundStats roundStats { get; set; }

        [Inject]
        public IScore score { get; set; }

        [Inject]
        public IObjectives objectives { get; set; }

        [Inject]
        public IColors colors { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ILevel level { get; set; }

        public override void Execute()
        {
            objectiveProgress.value = this.CalculateProgressInfo();
            lastRoundStatistics.objectivesProgress = objectiveProgress.value;
        }

        private List<ObjectiveProgress> CalculateProgressInfo()
        {
            var infoList = new List<ObjectiveProgress>();
            // A level with no type or color conditions returns an empty list, even in hard mode.
            if (objectives.typeWinningConditions.Count > 0 || objectives.colorWinningConditions.Count > 0)
            {
                foreach (var condition in objectives.typeWinningConditions)
                {
                    // Type entries count collected items of that single type.
                    var collected = roundStats.GetAmountCollected(condition.Key);
                    var required = condition.Value;

                    var info = new ObjectiveProgress(collected, required, condition.Key);

                    infoList.Add(info);
                }

                foreach (var condition in objectives.colorWinningConditions)
                {
                    // Color entries count collected items over the condition's whole color set,
                    // and the colors model is passed along with it.
                    var collected = roundStats.GetAmountCollected(condition.colors);
                    var required = condition.amount;

                    var info = new ObjectiveProgress(collected, required, condition.colors, colors);

                    infoList.Add(info);
                }

                // The score entry is added only in hard mode, with the current score against
                // minScoreWinningCondition and tagged "score".
                if (user.hardModeActive)
                {
                    var required = objectives.minScoreWinningCondition;
                    var info = new ObjectiveProgress(score.amount, required);
                    info.objectives.Add("score");
                    infoList.Add(info);
                }
            }

            return infoList;
        }
    }
}
