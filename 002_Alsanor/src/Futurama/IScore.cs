/*
 * Score contract. The three per-field getters return an int, a Color and a float, keyed by the
 * same field index that AddScore takes along with amount, color and delay.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IScore
    {
        int amount { get; }
        void AddScore(int amount, int fieldIndex, Color color, float delay);
        void ScoreCompanionCharge(int chargeScore);
        void SetMultiplier(float multiplier);

        int GetFieldScore(int fieldIndex);
        Color GetFieldScoreColor (int fieldIndex);
        float GetFieldScoreDelay(int fieldIndex);

        void Reset();
    }
}
