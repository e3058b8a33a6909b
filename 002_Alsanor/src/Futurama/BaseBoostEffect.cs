/*
 * Base for boost effects: once Init has found the cameras tagged UICamera and MainCamera,
 * ToUISpace maps a world position onto the UI camera's plane.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class BaseBoostEffect : EffectView
    {
        private Camera _mainCamera;
        private Camera _uiCamera;
        
        public override void Init (IDictionary<string, object> options)
        {
			base.Init (options);

			_uiCamera = GameObject.FindWithTag ("UICamera").GetComponent<Camera>();
            _mainCamera = GameObject.FindWithTag ("MainCamera").GetComponent<Camera>();
		}

        protected Vector3 ToUISpace(Vector3 position)
        {
            var viewPosition = _mainCamera.WorldToScreenPoint(position);
            var floatingTextPos = _uiCamera.ScreenToWorldPoint(viewPosition);
            // Zeroing z puts the point on the UI plane; calling this before Init has set both
            // cameras would hit null fields.
            floatingTextPos.z = 0f;
            return floatingTextPos; 
        }
    }
}
