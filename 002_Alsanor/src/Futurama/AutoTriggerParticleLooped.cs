/*
 * While enabled, restarts one particle system at random intervals between minIntervall and
 * maxIntervall seconds, rescheduling after each restart until disabling cancels the pending call.
 */
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama {
    public class AutoTriggerParticleLooped : MonoBehaviour {
        public ParticleSystem particleSystemToLoop = null;

        public float minIntervall = 1f;

        public float maxIntervall = 5f;

        void OnEnable()
        {
            RefreshInterval();
        }

        void OnDisable()
        {
            CancelInvoke("StartParticle");
        }

        void RefreshInterval() {
            float intervall = (maxIntervall - minIntervall) * SeededRandom.NextFloat() + minIntervall;
            Invoke("StartParticle", intervall);
        }

        void StartParticle() {
            // Stop and Clear before Play remove particles left from the previous burst, so each
            // firing starts a fresh emission.
            particleSystemToLoop.Stop();
            particleSystemToLoop.Clear();
            particleSystemToLoop.Play();

            RefreshInterval();
        }
    }
}
