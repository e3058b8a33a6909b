/*
 * Drives a legacy Animation clip as click-advanced steps. One second after start, it raises step 0
 * and plays the clip. After that, each left click while the clip is stopped raises the next step
 * and resumes from the time that Pause saved.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class ComicAnimationControllerV1 : ComicBaseController
    {
        private float _currentPlaybackPosition = 0f;
        public string animationName;
        public int animationSteps;
        private int _stepIndex;

        public override int stepCount { get { return animationSteps; } }

        void Start()
        {
            Invoke("Play", 1f);
        }

        void Play()
        {
            _stepIndex = 0;
            OnNextStep(_stepIndex);
            GetComponent<Animation>().Play();
        }

        protected virtual void Update()
        {
            if (Input.GetMouseButtonDown(0) && !GetComponent<Animation>().isPlaying)
            {
                // Pre-increments, so the first click after Play raises step 1.
                OnNextStep(++_stepIndex);
                GetComponent<Animation>()[animationName].time = _currentPlaybackPosition;
                GetComponent<Animation>().Play();
            }
        }

        public void Pause()
        {
            // Saves the clip time before stopping, so the next click resumes from here and not
            // from the start.
            _currentPlaybackPosition = GetComponent<Animation>()[animationName].time;
            GetComponent<Animation>().Stop();
        }

        public void StopParticleSystem()
        {
            GetComponent<ParticleSystem>().playbackSpeed = 0.0f;
        }
    }
}
