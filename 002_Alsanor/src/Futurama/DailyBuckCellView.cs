/*
 * Shows one day of the daily bucks calendar using three child visuals: past (a checkmark for
 * claimed, a cross for missed), now (ready to claim) and future. The index setter writes the same
 * text to all three variants' labels, and the amount setter writes to the now and future labels.
 * This keeps them matching whichever variant is active.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
    public class DailyBuckCellView : MonoBehaviour
    {
        /// <summary>
        /// Claimed and Missed share the past visual and differ only in checkmark versus cross.
        /// </summary>
        public enum State
        {
            Future,
            ReadyToClaim,
            Claimed,
            Missed
        }
        
        public GameObject pastState;
        public GameObject nowState;
        public GameObject futureState;
        public GameObject pastCheckmark;
        public GameObject pastCross;
        public TextMeshProUGUI pastFieldIndexLabel;
        public TextMeshProUGUI nowFieldIndexLabel;
        public TextMeshProUGUI futureFieldIndexLabel;
        public TextMeshProUGUI nowBucksAmountLabel;
        public TextMeshProUGUI futureBucksAmountLabel;

        private State _currentState;

        public string cellIndex {
            set {
                pastFieldIndexLabel.text = value;
                nowFieldIndexLabel.text = value;
                futureFieldIndexLabel.text = value;
            }
        }

        /// <summary>
        /// The past visual has no amount label, so only the now and future labels receive the
        /// value.
        /// </summary>
        public string bucksAmount {
            set {
                nowBucksAmountLabel.text = value;
                futureBucksAmountLabel.text = value;
            }
        }

        private void Awake()
        {
            // Only records the state and toggles nothing, so the visuals match the prefab until
            // SetState is called.
            _currentState = State.Future;
        }

        /// <summary>
        /// Sets the cell states coresponding to the current shown state<br />
        /// Changes all needed visuals
        /// </summary>
        public void SetState(State newState)
        {
            _currentState = newState;

            // Exactly one of past, now and future is active for any value; for example, Missed
            // turns on pastState and pastCross and turns off the checkmark, now and future.
            pastState.SetActive(_currentState == State.Claimed || _currentState == State.Missed);
            pastCheckmark.SetActive(_currentState == State.Claimed);
            pastCross.SetActive(_currentState == State.Missed);

            nowState.SetActive(_currentState == State.ReadyToClaim);

            futureState.SetActive(_currentState == State.Future);
        }
    }
}
