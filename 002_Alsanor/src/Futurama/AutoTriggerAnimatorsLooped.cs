/*
 * While enabled, fires the "Run" trigger on every listed Animator at a random interval between
 * minIntervall and maxIntervall seconds, each firing scheduling the next; disabling cancels the
 * pending call.
 */
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama {
    public class AutoTriggerAnimatorsLooped : MonoBehaviour {

        public float minIntervall = 1f;

        public float maxIntervall = 5f;

        public Animator[] animators;

        void OnEnable ()
        {
            RefreshInterval ();
        }

        void OnDisable ()
        {
            CancelInvoke ("StartAnimation");
        }

        void RefreshInterval()
        {
            // With the defaults 1 and 5 and a random value of 0.25, the wait is (5 - 1) * 0.25 + 1
            // = 2 seconds.
            var intervall = (maxIntervall - minIntervall) * SeededRandom.NextFloat() + minIntervall;
            Invoke ("StartAnimation",intervall);
        }

        void StartAnimation()
        {
            foreach(var animator in animators) {
                animator.SetTrigger ("Run");
            }
            RefreshInterval ();
        }
    }
}
