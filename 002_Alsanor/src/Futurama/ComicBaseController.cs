/*
 * Base class for comic controllers. It owns the step, finish and out-animation notifications, and
 * gives every playback query and command a do-nothing default that subclasses override.
 */
using UnityEngine;
using System;

namespace Alsanor.Futurama
{
    public class ComicBaseController : MonoBehaviour
    {
        public enum ComicState
        {
            None,
            Animating,
            Idle,
            IdleLooping
        }

        /// <summary>
        /// Starts as an empty lambda, so Invoke never meets a null delegate, even after every
        /// subscriber has been removed.
        /// </summary>
        private Action<int> _onNextStep = (int a) => { };

        public event Action<int> onNextStep
        {
            // Add and remove lock on the instance, so concurrent subscriptions don't lose a
            // handler.
            add { lock (this) { _onNextStep += value; } }
            remove { lock (this) { _onNextStep -= value; } }
        }

        private Action _onFinished = () => { };

        public event Action onFinished
        {
            add { lock (this) { _onFinished += value; } }
            remove { lock (this) { _onFinished -= value; } }
        }

        private Action _onOutAnimation = () => { };

        public event Action onOutAnimation
        {
            add { lock (this) { _onOutAnimation += value; } }
            remove { lock (this) { _onOutAnimation -= value; } }
        }

        public virtual int stepCount { get { return 0; } }

        /// <summary>
        /// Anyone can read the step position, but only subclasses can move it.
        /// </summary>
        public virtual int stepIndex { get; protected set; }

        public virtual float duration { get { return 0f; } }

        /// <summary>
        /// Raises onNextStep with the given step; subclasses call this when a step begins.
        /// </summary>
        public void OnNextStep(int stepIndex)
        {
            _onNextStep.Invoke(stepIndex);
        }

        public virtual void OnFinished()
        {
            _onFinished.Invoke();
        }

        public virtual void OnOutAnimation()
        {
            _onOutAnimation.Invoke();
        }

        public virtual void Reset() { }

        public virtual void StartNextStep() { }

        public virtual void StartPreviousStep() { }

        public virtual ComicState GetComicState() { return ComicState.None; }

        public virtual float GetStepProgress() { return 0f; }
    }
}
