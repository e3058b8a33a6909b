/*
 * Turns a level's winning conditions into display data. This command sets the injected ReturnValue
 * to a localized objective description. It then appends one ObjectiveProgress per type condition
 * and one per color condition to the injected list, plus a score target in hard mode.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    public class LevelToObjectives : Command
    {
        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public IList<ObjectiveProgress> objectiveProgressList { get; set; }

        [Inject]
        public ReturnValue<string> objectiveDescription { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public IColors colors { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        public override void Execute()
        {
            // Type conditions take precedence for the description, and color conditions are used
            // only when there are none. A level with neither kind leaves objectiveDescription
            // untouched.
            if (level.typeWinningConditions.Count > 0)
            {
                // The description comes from the first key the dictionary enumerates. Drop1, Drop2
                // and Drop3 share objective_drop, and other types use their lowercased name, so
                // Drop2 gives objective_drop.
                List<ItemTypeId> itemIDs = new List<ItemTypeId>(level.typeWinningConditions.Keys);

                ItemTypeId type = itemIDs[0];
                string objectiveKey = type.ToString().ToLower();

                if (type == ItemTypeId.Drop1 || type == ItemTypeId.Drop2
                    || type == ItemTypeId.Drop3)
                {
                    objectiveKey = "drop";
                }

                objectiveDescription.value =
                    localizationService.GetText(string.Format("objective_{0}",objectiveKey)
                    );
            }
            else if (level.colorWinningConditions.Count > 0)
            {
                objectiveDescription.value =
                    localizationService.GetText("objective_gems");
            }

            // Entries are appended to the list, which is never cleared here. Each entry starts at
            // 0 and shows the required amount as its text, so two type conditions and one color
            // condition add three entries.
            foreach (KeyValuePair<ItemTypeId, int> condition
                     in level.typeWinningConditions)
            {
                int amount = condition.Value;

                ObjectiveProgress objectiveProgress =
                    new ObjectiveProgress(0, amount, condition.Key);
                objectiveProgress.displayText = amount.ToString();
                objectiveProgressList.Add(objectiveProgress);
            }

            foreach (ColorWinningCondition condition in level.colorWinningConditions)
            {
                int amount = condition.amount;

                ObjectiveProgress objectiveProgress =
                    new ObjectiveProgress(0, amount, condition.colors, colors);
                objectiveProgress.displayText = amount.ToString();
                objectiveProgressList.Add(objectiveProgress);
            }

            // Hard mode adds a score target taken from the level's current hard-mode setting,
            // scaled by settings.hardModeScoreFactor and tagged with the objective name score.
            if (user.hardModeActive)
            {
                int hardModeScore =
                    level.GetHardModeObjectiveScore(user.GetCurrentHardMode(), settings.hardModeScoreFactor);
                ObjectiveProgress scoreProgress =
                    new ObjectiveProgress(0, hardModeScore);

                scoreProgress.displayText = hardModeScore.ToString();
                scoreProgress.objectives.Add("score");
                objectiveProgressList.Add(scoreProgress);
            }
        }
    }
}
