/*
 * Evaluates win objectives against injected round statistics and score: per-item-type quotas,
 * pooled quotas over groups of colors, and a minimum score. The IsObjective overloads report
 * whether a target is still unmet. GetAllObjectivesFullfilled ORs every unmet flag together and
 * negates the result. GetProgress returns capped collected totals and required totals in a
 * Progress object, without the score threshold. typeWinningConditions and colorWinningConditions
 * are read or indexed directly, so they must be assigned before any query.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class Objectives : IObjectives
    {
        /// <summary>
        /// Holds summed totals across all conditions, not per-condition ratios.
        /// </summary>
        public class Progress : IObjectiveProgress
        {
            /// <summary>
            /// Amount of item collected so far
            /// </summary>
            public int amountCollected { get; set; }

            /// <summary>
            /// Amount of item required for completion
            /// </summary>
            public int amountRequired { get; set; }

            /// <summary>
            /// Completion indicator in [0,1]
            /// </summary>
            public float progress
            {
                // The float cast avoids integer division. With no conditions, GetProgress leaves
                // both fields at 0, so this yields NaN instead of throwing.
                get { return amountCollected / (float) amountRequired; }
            }
        }

        public Objectives()
        {
        }

        /// <summary>
        /// Filled by StrangeIoC injection; every collected count compared below comes from
        /// roundStats.
        /// </summary>
        [Inject] public IRoundStats roundStats { get; set; }

        [Inject] public ISettings settings { get; set; }

        [Inject] public IScore score { get; set; }

        public IDictionary<ItemTypeId, int> typeWinningConditions { get; set; }
        public IList<ColorWinningCondition> colorWinningConditions { get; set; }

        public int minScoreWinningCondition { get; set; }

        public bool allObjectivesFullfilled
        {
            get { return GetAllObjectivesFullfilled(); }
        }

        /// <summary>
        /// Short-circuits: an id missing from settings.autoFillObjectiveTypes returns false without
        /// reading typeWinningConditions.
        /// </summary>
        public bool IsAutoFillObjective(ItemTypeId id)
        {
            return settings.autoFillObjectiveTypes.Contains(id) && IsObjective(id);
        }

        /// <summary>
        /// True only while a quota exists and is unmet. For example, required 10 with 7 collected
        /// gives true, and 10 collected gives false. A type without a quota is never an objective.
        /// </summary>
        public bool IsObjective(ItemTypeId id)
        {
            bool isObjective = false;

            if (typeWinningConditions.ContainsKey(id))
            {
                int collected = roundStats.GetAmountCollected(id);
                int req = typeWinningConditions[id];

                isObjective = req > collected;
            }
            return isObjective;
        }

        /// <summary>
        /// Each condition that lists the color overwrites the result, so the last such condition
        /// decides. A color that appears in no condition returns false.
        /// </summary>
        public bool IsObjective(ColorId id)
        {
            bool isObjective = false;

            foreach (var condition in colorWinningConditions)
            {
                if (condition.colors.Contains(id))
                {
                    isObjective = IsObjective(condition);   
                }
            }

            return isObjective ;
        }

        /// <summary>
        /// Counts of all listed colors are pooled. For example, amount 12 with two colors at 5 and
        /// 4 sums to 9, which is still below 12, so the result is true.
        /// </summary>
        private bool IsObjective(ColorWinningCondition colorWinningCondition)
        {
            int colorSum = 0;
            
            foreach (var color in colorWinningCondition.colors)
            {
                colorSum += roundStats.GetAmountCollected(color);
            }

            return colorWinningCondition.amount > colorSum;
        }

        /// <summary>
        /// ORs an unmet flag over every type quota, every color group and the score threshold, then
        /// negates it. For example, with all quotas met but a score of 900 against a minimum of
        /// 1000, the flag stays true and false is returned. With no conditions and a minimum of 0,
        /// it returns true.
        /// </summary>
        private bool GetAllObjectivesFullfilled()
        {
            bool isAllObjectivesFullfilled = false;

            foreach (var condition in typeWinningConditions.Keys)
            {
                isAllObjectivesFullfilled |= IsObjective(condition);
            }

            foreach (var condition in colorWinningConditions)
            {
                isAllObjectivesFullfilled |= IsObjective(condition);
            }

            isAllObjectivesFullfilled |= score.amount < minScoreWinningCondition;

            return !isAllObjectivesFullfilled;
        }

        /// <summary>
        /// Each condition adds its full requirement but at most that much collected, so surplus in
        /// one cannot hide a shortfall in another. A type needing 10 with 15 collected adds 10/10,
        /// and a color group needing 8 with 2 collected adds 2/8, giving 12/18 ≈ 0.667.
        /// </summary>
        public IObjectiveProgress GetProgress()
        {
            var progress = new Progress();
            foreach (var typeWinningCondition in typeWinningConditions)
            {
                progress.amountRequired += typeWinningCondition.Value;
                progress.amountCollected += Math.Min(roundStats.GetAmountCollected(typeWinningCondition.Key),
                    typeWinningCondition.Value);
            }

            foreach (var colorWinningCondition in colorWinningConditions)
            {
                progress.amountRequired += colorWinningCondition.amount;

                var colorsSum = 0;
                foreach (var color in colorWinningCondition.colors)
                {
                    colorsSum += roundStats.GetAmountCollected(color);
                }
                progress.amountCollected += Math.Min(colorsSum, colorWinningCondition.amount);
            }

            return progress;
        }

    }
}
