/*
 * Loops a helping-hand sprite from the first waypoint to the second, driven by three animation
 * curves over animationDuration seconds. AnimateHelpingHand stores the two endpoints and the start
 * time, applies one frame immediately, and shows the hand. Update then moves it, fades it and
 * swaps its sprites each frame. This continues until HideHelpingHand, which Awake also calls,
 * hides the hand and stops the loop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange;
using Alsanor.Strange.Mediators;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
    public class TutorialView : MediatableView, ITutorialView
    {
        /// <summary>
        /// Animation duration in seconds
        /// </summary>
        public float animationDuration = 1;
        public AnimationCurve movementCurve, alphaCurve, spriteCurve;
        public GameObject helpingHand;
        public SpriteRenderer helpingHandSprite;
        public Sprite[] sprites;
        bool _isAnimating;
        float _startTime;
        Vector3 _startPosition, _endPosition;

        protected override void Awake()
        {
            HideHelpingHand();
        }


        public void AnimateHelpingHand(IList<Vector2F> waypoints)
        {
            // At least two waypoints are required; only the first two are used, and any further
            // ones are ignored.
            if (!Log.Assert(waypoints.Count > 1, "Not enought waypoints to animate helping hand"))
            {
                return;
            }

            _startPosition = new Vector3(waypoints[0].x, waypoints[0].y);
            _endPosition = new Vector3(waypoints[1].x, waypoints[1].y);
            _isAnimating = true;
            _startTime = Time.time;

            // Update is called directly so the hand is already at its start pose when SetActive
            // shows it.
            Update();
            helpingHand.SetActive(true);
        }

        void Update()
        {
            if (_isAnimating)
            {
                // The % 1 restarts the loop: with a duration of 1 second, 2.25 seconds elapsed
                // gives 0.25.
                float normalizedTime = ((Time.time - _startTime) / animationDuration) % 1;

                float normalizedMovementTime = movementCurve.Evaluate(normalizedTime);
                Vector3 newPosition = Vector3.Lerp(_startPosition, _endPosition, normalizedMovementTime);
                // Keeps the hand's own z, so only x and y follow the path.
                helpingHand.transform.localPosition = new Vector3(newPosition.x, newPosition.y, helpingHand.transform.localPosition.z);

                // Transparency fading
                float normalizedAlphaTime = alphaCurve.Evaluate(normalizedTime);
                helpingHandSprite.color = new Color(1, 1, 1, normalizedAlphaTime);

                // Spriteanimation
                int sprite = Math.Min(sprites.Length - 1, (int)(spriteCurve.Evaluate(normalizedTime) * sprites.Length));
                helpingHandSprite.sprite = sprites[sprite];
            }
        }

        public void HideHelpingHand()
        {
            helpingHand.SetActive(false);
            _isAnimating = false;
        }
    }
}
