/*
 * Keeps a list of visible tooltips, creating each one from a prefab under uiRoot, and keeps a
 * touch catcher active while the list is non-empty. A tooltip leaves the list through its onRemove
 * callback when it removes itself. All tooltips leave together through HideAllActive when any
 * tooltip is touched or the service's OnTouch runs. A request whose text matches a visible tooltip
 * is ignored, and text is looked up by key when a LocalizationService sits on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Alsanor.Utils.Math;

namespace Alsanor.Solvovio
{
	public class ToolTipService : MonoBehaviour, IToolTipService
	{
		public GameObject toolTipPrefab;
		public GameObject uiRoot;
		public GameObject touchCatcher;
        private LocalizationService _localizationService;

        private readonly List<IToolTip> _activeToolTips = new List<IToolTip>();

        private void Awake()
        {
            _localizationService = GetComponent<LocalizationService>();
        }

        public void OnTouch()
        {
            HideAllActive();
        }

        public void ShowTip(string text, Vector2<float> position, float autoRemoveDelay)
        {
            // Dedupes by exact text, so repeating a visible message does nothing, even at a
            // different position.
            if (ToolTipIsActive(text))
            {
                return; 
            }

            GameObject launchedToolTip = Instantiate(this.toolTipPrefab);
            launchedToolTip.transform.SetParent(this.uiRoot.transform, false);

            // The prefab must carry a component implementing IToolTip for the assignments below to
            // work.
            var tip = launchedToolTip.GetComponent(typeof(IToolTip)) as IToolTip;
            tip.text = text;
            tip.position = position;
            tip.autoRemoveDelay = autoRemoveDelay;
            tip.onRemove = (thisTip) =>
            {
                // The Contains check skips tips that are no longer in the list.
                if (_activeToolTips.Contains(thisTip))
                {
                    _activeToolTips.Remove(thisTip);
                    // The touch catcher is hidden only once the last tip is gone.
                    if (_activeToolTips.Count == 0)
                    {
                        this.touchCatcher.SetActive(false);
                    }
                    
                }
            };

            tip.onTouch += OnTouch;

            tip.Show();

            _activeToolTips.Add(tip);
            this.touchCatcher.SetActive(true);
        }

        public void ShowTipWithLocalizationKey(string localizationKey, Vector2<float> position, float autoRemoveDelay)
        {
            // Without a LocalizationService, the key itself is shown as the text.
            string text = localizationKey;

            if (_localizationService != null)
            {
                // translate it
                text = _localizationService.GetText(localizationKey);
            }
            
            ShowTip(text, position, autoRemoveDelay);
        }

        void HideAllActive()
        {
            foreach (IToolTip tip in _activeToolTips)
            {
                // Clearing onRemove first stops each Remove from calling back into _activeToolTips
                // while this loop enumerates it; Clear then empties the list in one step.
                tip.onRemove = null;
                // Unsubscribing keeps a removed tip from holding a reference to this service's
                // handler.
                tip.onTouch -= OnTouch;
                tip.Remove();
            }
            _activeToolTips.Clear();

            this.touchCatcher.SetActive(false);
        }

        bool ToolTipIsActive(string text)
        {
            bool active = false;
            foreach (IToolTip tip in _activeToolTips)
            {
                if (tip.text == text)
                {
                    active = true;
                    break;
                }
            }
            return active;
        }

        private void OnDestroy()
        {
            this.toolTipPrefab = null;
        }
    }
}
