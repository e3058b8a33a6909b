/*
 * Scores the hitpoints a damaged item loses. The score is added to the score model at the item's
 * board position, using its score color and event delay. When the level has a minimum score
 * objective, the same hit also reports the new score and dispatches a score ObjectiveScored
 * record. Items missing any required component, or marked PreventScoring, add no score.
 */
using UnityEngine;
using System;

namespace Alsanor.Futurama
{
    public class ScoreItemHits : strange.extensions.command.impl.Command
    {
        [Inject]
        public Entitas.Entity item { get; set; }

        [Inject]
        public IScore score { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public IColors colors { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ScoreUpdatedSignal scoreUpdated { get; set; }

        [Inject]
        public CreateScoreObjectiveScoredSignal createScoreObjectiveScored { get; set; }

        [Inject]
        public ObjectiveItemScoredSignal objectiveItemScored { get; set; }

        [Inject]
        public IEntityCache entityCache { get; set; }

        [Inject]
        public IObjectives objectives { get; set; }

        public override void Execute()
        {
            if (!this.HasRequiredComponents(this.item))
            {
                return;
            }

            var hitpointsComponent = this.item.GetComponent<Hitpoints>(CId.Hitpoints);
            var damageComponent = this.item.GetComponent<Damage>(CId.Damage);
            // A destroying hit scores all remaining hitpoints. Otherwise damage is capped at the
            // hitpoints left, e.g. 5 damage on 3 hitpoints scores 3.
            var hitpoints = damageComponent.destroy ? hitpointsComponent.amount : Math.Min(damageComponent.hitpoints, hitpointsComponent.amount);

            var typeComponent = this.item.GetComponent<ItemType>(CId.ItemType);
            var type = typeComponent.id;
            var isObjective = level.IsObjectiveType(type);


            // The per-hitpoint value depends on whether the level counts this type as an
            // objective; e.g. a layer value of 50 and 2 hitpoints give 100.
            var layer = isObjective ? settings.scoreObjectiveLayer : settings.scoreObstacleLayer;
            var itemScore = layer * hitpoints;

            var delay = 0.0f;
            if (item.HasComponent(CId.ItemEventsBaseDelay))
            {
                delay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
            }


            var boardPositionComponent = item.GetComponent<BoardPosition>(CId.BoardPosition);
            // PreventScoring skips both the score and the objective dispatches. The values
            // computed above are simply not used.
            if (!this.item.HasComponent(CId.PreventScoring))
            {
                score.AddScore(itemScore,
                    boardPositionComponent.index,
                    item.HasComponent(CId.ScoreColor) ? this.item.GetComponent<ScoreColor>(CId.ScoreColor).color : Score.COLOR_DEFAULT,
                    delay);

                // The order matters: the score update goes out first, then the score record is
                // built through its own signal and passed on as an objective scoring.
                if(objectives.minScoreWinningCondition > 0)
                {
                    scoreUpdated.Dispatch(score.amount);
                    var scoreObjective = new ReturnValue<ObjectiveScored>();
                    createScoreObjectiveScored.Dispatch(scoreObjective);
                    objectiveItemScored.Dispatch(scoreObjective.value);
                }

            }
        }

        /// <summary>
        /// All four components are read without further checks in Execute, so an item missing any
        /// of them is ignored.
        /// </summary>
        private bool HasRequiredComponents(Entitas.Entity currentItem)
        {
            return currentItem.HasComponent(CId.LayerScoring)
                && currentItem.HasComponent(CId.ItemType)
                && currentItem.HasComponent(CId.Hitpoints)
                && currentItem.HasComponent(CId.Damage);
        }
    }
}
