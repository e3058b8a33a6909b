/*
 * Plays a comic authored as a Spine skeleton, with one numbered animation per step. Each step
 * plays "NN" once and then loops "NN_loop" if it exists. Past the last step, the previous step's
 * "NN_out" plays before completion is reported; if there is no "NN_out", completion is reported at
 * once. Animation events prefixed "start:" or "stop:", or with no prefix, map through the audio
 * bundle to looped or one-shot sounds. The inherited stepIndex names the next step to play.
 */
using UnityEngine;
using Spine;
using System;
using System.Collections.Generic;
using Animation = Spine.Animation;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

namespace Alsanor.Futurama
{
    public class ComicSpineAnimationController : ComicBaseController
    {
        const string ANIMATION_LOOP = "loop";

        SkeletonAnimation _animation;

        MeshRenderer _meshRenderer;

        Dictionary<string, ComicAudioItem> _audioItems;

        AudioService _audioService;

        /// <summary>
        /// Set when a step starts and cleared when a step is skipped; one-shot event sounds play
        /// only while it is set.
        /// </summary>
        bool _animationRunning;

        public override int stepCount
        {
            get
            {
                int maxStepIndex = 0;

                // Only names that parse as integers count. With "00", "01", "02" and "02_loop" the
                // maximum is 2, so the result is 3; with no numeric names the result is 1.
                foreach (Animation animation in _animation.state.Data.skeletonData.animations)
                {
                    int stepIndex = 0;
                    if (int.TryParse(animation.name, out stepIndex) && stepIndex > maxStepIndex)
                    {
                        maxStepIndex = stepIndex;
                    }
                }
                return maxStepIndex + 1;
            }
        }

        public override float duration
        {
            get
            {
                float duration = 0;
                // Adds up every animation in the skeleton, including loops and outros.
                foreach (Animation animation in _animation.state.Data.skeletonData.animations)
                {
                    duration += animation.duration;
                }
                return duration;
            }
        }

        public override float GetStepProgress()
        {
            float progress = 1f;
            if (_animation.state.GetCurrent(0) != null)
            {
                // Fraction of the current track-0 entry played, e.g. 0.5 at Time 1 of EndTime 2.
                // With nothing on the track, the step counts as done.
                progress = _animation.state.GetCurrent(0).Time / _animation.state.GetCurrent(0).EndTime;
            }
            return progress;
        }

        void Awake()
        {
            _meshRenderer = GetComponent<MeshRenderer>();
            // Hidden until the first PlayStep.
            _meshRenderer.enabled = false;
            _animation = GetComponent<SkeletonAnimation>();
            _animation.state.Event += OnEvent;

            _audioItems = new Dictionary<string, ComicAudioItem>();
            ComicAudioBundleV1 bundle = GetComponent<ComicAudioBundleV1>();
            if (bundle != null)
            {
                foreach (ComicAudioItem comicAudioItem in bundle.comicAudioItems)
                {
                    // Keyed by event name; a later item with the same name replaces an earlier
                    // one.
                    _audioItems[comicAudioItem.eventName] = comicAudioItem;
                }
            }

            GameObject services = GameObject.FindGameObjectWithTag("Services");
            _audioService = services.GetComponent<AudioService>();
        }

        private void OnEvent(AnimationState state, int trackIndex, Event e)
        {
            ComicAudioItem item;

            string eventName = e.Data.name;
            int commandSeparatorIndex = eventName.IndexOf(':');

            // For "Start:Rain" the command is "start" and the name is "Rain". A name without a
            // colon gives an empty command and is used whole.
            string command = commandSeparatorIndex > -1
                ? eventName.Substring(0, commandSeparatorIndex).ToLower()
                : string.Empty;

            string actualEventName = commandSeparatorIndex > -1
                ? eventName.Substring(commandSeparatorIndex + 1)
                : eventName;

            if (_audioItems.TryGetValue(actualEventName, out item))
            {
                switch (command)
                {
                    case "start":
                        _audioService.audioPlaybackService.StartLoopedSound(item.clip, item.volume / 100);
                        break;
                    case "stop":
                        _audioService.audioPlaybackService.StopLoopedSound(item.clip, 1f);
                        break;
                    default:
                        // An unknown prefix is logged, but the sound still plays once.
                        if (command != string.Empty)
                        {
                            Log.Warning("COMIC: INVALID AUDIO COMMAND: " + eventName, string.Empty);
                        }
                        if (_animationRunning)
                        {
                            _audioService.audioPlaybackService.PlaySound(item.clip, item.volume / 100);
                        }
                        break;
                }
            }
        }

        public override void StartNextStep()
        {
            ComicState state = GetComicState();
            // Skip animation
            if (state == ComicState.Animating)
            {
                // Cleared so that one-shot event sounds stay silent until the next step starts.
                _animationRunning = false;
                // Moves the current entry to its end instead of starting another step; stepIndex
                // is unchanged.
                _animation.state.GetCurrent(0).Time = _animation.state.GetCurrent(0).EndTime;
                return;
            }

            // Next comic step
            PlayStep();
        }

        public void PlayStep()
        {
            _animationRunning = true;
            _meshRenderer.enabled = true;
            // Drops a handler left by an out animation, so a replayed step can't report completion
            // when it completes.
            _animation.state.Complete -= OnOutAnimComplete;

            string animationName = stepIndex.ToString("d2");
            Animation animation = _animation.state.Data.skeletonData.FindAnimation(animationName);

            // No crossfade between steps: each animation replaces the previous pose at once.
            _animation.state.Data.DefaultMix = 0f;
            if (animation != null)
            {
                OnNextStep(stepIndex); // call on start
                _animation.state.SetAnimation(0, animationName, false);

                animationName = string.Format("{0:d2}_loop", stepIndex);
                animation = _animation.state.Data.skeletonData.FindAnimation(animationName);
                if (animation != null)
                {
                    // Queued to loop after the step animation with no extra delay; GetComicState
                    // reads its name as IdleLooping.
                    _animation.state.AddAnimation(0, animationName, true, 0f);
                }
                stepIndex++;
            }
            else
            {
                // Past the last step, e.g. stepIndex 3 with no "03", the outro of the last played
                // step, "02_out", is looked up.
                animationName = string.Format("{0:d2}_out", stepIndex - 1);
                animation = _animation.state.Data.skeletonData.FindAnimation(animationName);
                // Incremented even here, so a later StartPreviousStep that subtracts 2 lands on
                // the last real step.
                stepIndex++;
                if (animation != null)
                {
                    OnOutAnimation();
                    _animation.state.SetAnimation(0, animationName, false);
                    // Completion is reported only when the outro completes, through
                    // OnOutAnimComplete.
                    _animation.state.Complete += OnOutAnimComplete;
                }
                else
                {
                    OnFinished();
                }
            }
        }

        public override void OnFinished()
        {
            base.OnFinished();
            _audioService.audioPlaybackService.StopAllLoopedSounds(0.5f);
        }

        public override void StartPreviousStep()
        {
            // After step 2 plays, stepIndex is 3, so subtracting 2 gives 1 and step 1 replays.
            // Going back from step 0 clamps to 0 and replays it.
            stepIndex -= 2; // -1 for actual prev id and -1 becouse PlayStep will increment index
            stepIndex = Math.Max(stepIndex, 0);
            PlayStep();
        }

        private void OnOutAnimComplete(AnimationState state, int trackIndex, int loopCount)
        {
            // Unsubscribes first, so later completions, such as a replayed step, don't report
            // finishing again.
            _animation.state.Complete -= OnOutAnimComplete;
            OnFinished();
        }

        public override ComicState GetComicState()
        {
            // No entry on track 0 means Idle, an entry whose name ends in "loop" means
            // IdleLooping, and anything else counts as Animating.
            ComicState comicState = ComicState.Animating;
            TrackEntry currentTrack = _animation.state.GetCurrent(0);
            if (currentTrack == null)
            {
                comicState = ComicState.Idle;
            }
            else if (currentTrack.ToString().EndsWith(ANIMATION_LOOP))
            {
                comicState = ComicState.IdleLooping;
            }
            return comicState;
        }

        public override void Reset()
        {
            // Stops looped event sounds before replaying from step 0.
            _audioService.audioPlaybackService.StopAllLoopedSounds(0.5f);
            stepIndex = 0;
            PlayStep();
        }
    }
}
