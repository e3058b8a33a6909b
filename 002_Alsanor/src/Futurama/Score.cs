/*
 * Accumulates an integer total score and a per-field breakdown indexed by field number. AddScore
 * scales by the current multiplier, truncates, and adds the result to both the total and that
 * field's entry. Each entry also remembers the color and delay of its largest single contribution.
 * The getters return defaults for fields never scored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class Score : IScore
    {
        private class FieldScores
        {
            public int amount { get; set; }
            public Color color { get; set; }
            public int maxContribution { get; set; }
            public float delay { get; set; }
        }

        public static Color COLOR_DEFAULT = new Color32(174, 189, 29, 255);

        public Score()
        {
        }

        public int amount
        {
            get { return _amount; }
        }

        /// <summary>
        /// Clears only the per-field breakdown; the total and the multiplier are kept.
        /// </summary>
        public void Reset()
        {
            _fieldScores.Clear();
        }

        /// <summary>
        /// Truncates toward zero: 15 at multiplier 1.5 gives 22.5, stored as 22. The list is padded
        /// with default-colored entries up to fieldIndex, so scoring field 5 on an empty list
        /// creates six entries. A negative index throws from the list indexer.
        /// </summary>
        public void AddScore(int amount, int fieldIndex, Color color, float delay)
        {
            float modifiedAmount = amount * _multiplier;
            int intAmount = (int) modifiedAmount;
            _amount += intAmount;

            for (int i = _fieldScores.Count; i <= fieldIndex; i++)
            {
                _fieldScores.Add(new FieldScores { color = COLOR_DEFAULT });
            }

            FieldScores scores = _fieldScores[fieldIndex];
            scores.amount += intAmount;

            // The comparison is strictly greater, so on a tie the earlier contribution keeps its
            // color and delay.
            if (intAmount > scores.maxContribution)
            {
                scores.color = color;
                scores.maxContribution = intAmount;
                scores.delay = delay;
            }
        }

        /// <summary>
        /// Added exactly as given, with no multiplier and no field entry.
        /// </summary>
        public void ScoreCompanionCharge(int chargeScore)
        {
            _amount += chargeScore;
        }

        public void SetMultiplier(float multiplier)
        {
            _multiplier = multiplier;
        }

        public int GetFieldScore(int fieldIndex)
        {
            return fieldIndex >= _fieldScores.Count ? 0 : _fieldScores[fieldIndex].amount;
        }

        public Color GetFieldScoreColor(int fieldIndex)
        {
            return fieldIndex >= _fieldScores.Count ? COLOR_DEFAULT : _fieldScores[fieldIndex].color;
        }

        public float GetFieldScoreDelay(int fieldIndex)
        {
            return fieldIndex >= _fieldScores.Count ? 0f : _fieldScores[fieldIndex].delay;
        }

        private int _amount;
        private float _multiplier = 1f;
        private readonly List<FieldScores> _fieldScores = new List<FieldScores>();
    }
}
