/*
 * Flies one board-item sprite from a board position to an objective icon's screen position. Init
 * must run in its order: cameras first, then the sprite, then the two positions, then the tween.
 * The start point goes from the main camera's world space to screen space and then into UI-camera
 * world space, and the end point is already in screen space. The sprite stays hidden until the
 * vertical move starts. On completion it either reports to the owner's callback or deactivates and
 * destroys itself.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Futurama 
{
    public class ObjectiveFlyUp : MonoBehaviour 
    {
        private Vector3 _startPosition = Vector3.zero;
        private Vector3 _targetPosition = Vector3.zero;
        private Camera _mainCamera;
        private Camera _uiCamera;

        public SpriteLibrary boardItemsLibrary;
        public SpriteRenderer item;
        
        /// <summary>
        /// Set on every Init. When null, OnComplete destroys the object instead of handing it back.
        /// </summary>
        private Action<ObjectiveFlyUp> _onCleanUp;


        public Sequence tween { get; private set; }

        /// <summary>
        /// Start and end positions are in different spaces: startPosition is a main-camera world
        /// point, and endPosition is a UI screen point.
        /// </summary>
        public void Init(string spriteId, Quaternion rotation, Vector2 startPosition, Vector2 endPosition, float delay, float duration, Action<ObjectiveFlyUp> onCleanUp = null)
        {
            _onCleanUp = onCleanUp;

            transform.rotation = rotation;

            FindCameras();
            SetSprite(spriteId);
            CalculateStartPosition(startPosition);
            CalculateEndPosition(endPosition);
            CreateTween(delay, duration);
            Hide();
            tween.Play();  
        }

        private void CalculateEndPosition(Vector2 objectivePosition)
        {
            var endPos = objectivePosition;
            // Both ends are placed at the UI camera's near plane plus 20, so the whole flight
            // stays at one depth.
            _targetPosition = _uiCamera.ScreenToWorldPoint(new Vector3(endPos.x, endPos.y, _uiCamera.nearClipPlane + 20));
        }

        private void SetSprite(string spriteName)
        {
            var sprite = boardItemsLibrary.GetSpriteByName(spriteName);
                
            // An unknown sprite name keeps the renderer's previous sprite. This matters when an
            // instance is reused from the pool.
            if (sprite != null) 
            {
                 item.sprite = sprite;
            }
        }

        private void CalculateStartPosition(Vector2 position)
        {
           var startPosScreen = _mainCamera.WorldToScreenPoint(position);
           _startPosition = _uiCamera.ScreenToWorldPoint(new Vector3(startPosScreen.x, startPosScreen.y, _uiCamera.nearClipPlane + 20));        
        }

        private void FindCameras()
        {
               // Looked up again on every Init. Objects tagged MainCamera and UICamera must exist.
               _mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
               _uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        }

        private void CreateTween(float delay, float duration)
        {   
            // Resets position and scale, because a reused instance ends its last flight at 0.8
            // scale near the target.
            transform.position = _startPosition;
            transform.localScale = Vector3.one;
            
            var normal = (_targetPosition - _startPosition);
            var direction = new Vector3(normal.y, normal.x);
            direction.Normalize();
            
            tween = DOTween.Sequence();
            // The Y move is appended at the sequence start and calls Show when it begins. The X
            // move and the shrink to 0.8 are inserted at time delay inside the sequence.
            tween.SetDelay(delay);
            
            // InBack on Y and InQuad on X give different timing on the two axes, so the sprite
            // moves along a curve rather than a straight line.
            tween.Append(transform.DOMoveY(_targetPosition.y, duration).SetEase(Ease.InBack).OnStart(Show));
            tween.Insert(delay, transform.DOMoveX(_targetPosition.x, duration).SetEase(Ease.InQuad));
            tween.Insert(delay, transform.DOScale(0.8f, duration));

            tween.OnComplete(OnComplete);
        }

        private void Hide()
        {
            item.enabled = false;
        }
        
        private void Show()
        {
            item.enabled = true;
        }

        private void OnComplete()
        {
            // A pooled instance is handed back to the owner, which decides what to do with it.
            if(_onCleanUp != null)
            {
                // report clean-up
                _onCleanUp(this);
            }
            else
            {
                // destroy by default
                item.gameObject.SetActive(false);
                Destroy(gameObject);
            }
        }
    }
}
