/*
 * Holds a settable count of rounds in the current session.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class RateUsStatistics : IRateUsStatistics
    {
        public RateUsStatistics()
        {
        }

        public int roundsInCurrentSession { get; set; }
    }
}
