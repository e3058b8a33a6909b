/*
 * Turns the per-field score amounts held by the score model into Score item events on the matching
 * field-layer entities, then resets the score model.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class AddScoreTexts : strange.extensions.command.impl.Command
    {
        [Inject]
        public IColors colors { get; set; }

        [Inject]
        public IScore score { get; set; }

        [Inject]
        public IBoard board { get; set; }

        public override void Execute()
        {
            for (var i = 0; i < board.count; i++)
            {
                // Only fields with a positive amount get a text, so fields with zero are skipped.
                var delta = score.GetFieldScore(i);
                if (delta > 0)
                {
                    var fieldItem = board.GetItemAt(LayerId.Fields, i);
                    AddScoreItemEvent(fieldItem, delta, score.GetFieldScoreColor(i), score.GetFieldScoreDelay(i));
                }
            }

            // Reset comes only after every field's amount, color and delay has been read in the
            // loop above.
            score.Reset();
        }

        private void AddScoreItemEvent(Entitas.Entity item, int score, Color color, float delay)
        {
            var eventComponent = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var scoreEvent = new ItemEvents.Event { id = ItemEventId.Score };
            scoreEvent.options["score"] = score;

            // A ScoreColor component on the field item takes precedence over the color supplied by
            // the score model.
            if (item.HasComponent(CId.ScoreColor))
            {
                color = item.GetComponent<ScoreColor>(CId.ScoreColor).color;
            }

            scoreEvent.options["color"] = color;

            scoreEvent.delay = delay;
            eventComponent.events.Add(scoreEvent);
        }
    }
}
