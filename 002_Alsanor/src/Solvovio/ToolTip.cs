/*
 * Positions one tooltip so its body stays inside the root canvas while its pointer tip stays
 * nearer the requested point, then removes it after a delay or on request. The caller sets text,
 * position, autoRemoveDelay and onRemove before calling Show, and Show starts the AutoRemove
 * coroutine. Remove, reached from that coroutine or called directly, takes effect at most once: it
 * notifies onRemove and destroys the GameObject.
 */
using UnityEngine;
using TMPro;
using Alsanor.Utils.Math;
using System.Collections;
using System;

namespace Alsanor.Solvovio
{
    public class ToolTip : MonoBehaviour, IToolTip
    {
        public TextMeshProUGUI textLabel;
        public GameObject content;
        public RectTransform tipTransform;
        private bool _destroyed;
        
        public string text
        {
            get
            {
                return this.textLabel.text;
            }

            set
            {
                this.textLabel.text = value;
            }
        }

        public Vector2<float> position
        {
            get; set;
        }

        public float autoRemoveDelay
        {
            get; set;
        }

        public Action<IToolTip> onRemove
        {
            get; set;
        }

        /// <summary>
        /// Initialized with an empty handler so OnTouch can invoke it with no subscribers.
        /// </summary>
        public event Action onTouch = () => { };

        private void Awake()
        {
            // Kept hidden until Show has positioned it, so it does not appear at the prefab's
            // default spot.
            this.content.SetActive(false);
        }

        public void Show()
        {
            var rectTransform = this.content.gameObject.GetComponent<RectTransform>();
            var rootCanvas = (transform as RectTransform).root as RectTransform;
            Rect rect = rootCanvas.rect;

            var mainCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
            var cameraPosition = mainCamera.transform.position;
            // The canvas's lower-left corner in world units, taken as the UI camera position minus
            // half the canvas size; subtracting it converts to canvas-local coordinates and adding
            // it converts back.
            Vector2 fromLowerCorner = new Vector2(cameraPosition.x - rect.width / 2,
                                                  cameraPosition.y - rect.height / 2);
            Vector2 localPosition = new Vector2(this.position.x - fromLowerCorner.x,
                                                this.position.y - fromLowerCorner.y);
            Vector2 clampedPosition = ClampPositionInsideRect(localPosition, rect, rectTransform.rect) + fromLowerCorner;
            // Example: an 800×600 canvas with the camera at the origin gives a corner of (−400,
            // −300), so a requested x of 390 becomes local 790. A 200-wide body clamps to 700
            // (world 300) and a 20-wide tip clamps to 790 (world 390), so the tip ends up 90 right
            // of the body's center.
            Vector2 tipClampedPosition = ClampPositionInsideRect(localPosition, rect, this.tipTransform.rect) + fromLowerCorner;

            rectTransform.position = clampedPosition;

            // show it now
            this.content.SetActive(true);

            // then find the clamping difference
            Vector2 hintPositionDelta = tipClampedPosition - clampedPosition;
            Vector3 tipPosition = this.tipTransform.localPosition;
            // Only x is adjusted; the tip keeps its y offset from the prefab.
            tipPosition.x = hintPositionDelta.x;
            this.tipTransform.localPosition = tipPosition;

            StartCoroutine(AutoRemove());
        }

        public void OnTouch()
        {
            this.onTouch();
        }

        IEnumerator AutoRemove()
        {
            // WaitForSeconds uses scaled time, so a zero time scale also holds off removal.
            yield return new WaitForSeconds(this.autoRemoveDelay);
            Remove();
        }

        Vector2 ClampPositionInsideRect(Vector2 position, Rect boundaryRect, Rect objectRect)
        {
            // where are the edges of our object?
            float maxX = boundaryRect.width - objectRect.width / 2;
            float minX = objectRect.width / 2;

            float maxY = boundaryRect.height - objectRect.height / 2;
            float minY = objectRect.height / 2;

            // find out where the position would clamp to if outside
            return new Vector2(Mathf.Clamp(position.x, minX, maxX), Mathf.Clamp(position.y, minY, maxY));
        }

        public void Remove()
        {
            // This guard makes repeated calls harmless, for example from both the coroutine and
            // the service.
            if (_destroyed)
            {
                return;
            }
            _destroyed = true;
            // Stops the pending AutoRemove when Remove is called directly.
            StopAllCoroutines();
            if (this.onRemove != null)
            {
                this.onRemove(this);
            }

            Destroy(this.gameObject);
        }
    }
}
