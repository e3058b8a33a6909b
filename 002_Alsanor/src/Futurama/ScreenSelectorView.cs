/*
 * Builds lists of buttons from data and turns their clicks into events for a listener.
 * UpdateScreenList and ShowLevelButtonList both rebuild the main container, so whichever runs last
 * decides what it shows. UpdateLanguageList fills a separate language container, and
 * ShowLanguageSelection toggles whether it is visible. Every button is cloned from one prefab,
 * parented, has its scale reset, gets a click handler that captures its own id or key, and is
 * labelled. The events start as no-op delegates, so they can be raised with no listener.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Strange;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class ScreenSelectorView : WireableView, IScreenSelectorView
    {
        public event Action<string> onScreenSelected = (string screenId) => { };
        public event Action<string> onLanguageSelected = (string language) => { };
        public event Action onShowLevelSelection = delegate { };
        public event Action<Progress> onLevelSelected = (Progress pair) => { };


        public GameObject buttonPrefab;
        public GameObject mainButtonContainer, languageButtonContainer;

        public void UpdateScreenList(List<string> screenIds)
        {
            Log.Debug("UpdateScreenList");
            CleanContainer(mainButtonContainer);
            foreach (var id in screenIds)
            {
                // The click lambda captures this per-iteration local, so each button reports its
                // own screen id.
                var labelText = id;
                var buttonObject = Instantiate(buttonPrefab);
                buttonObject.transform.SetParent(mainButtonContainer.transform);
                // The scale is reset because SetParent by default keeps the world transform, which
                // can leave the button scaled by its parent.
                buttonObject.transform.localScale = Vector3.one;

                var buttonComponent = buttonObject.GetComponent<Button>();
                buttonComponent.onClick.AddListener(() => OnScreenSelected(labelText));

                var text = buttonObject.GetComponentInChildren<TextMeshProUGUI>();
                text.text = labelText;
            }
        }

        public void UpdateLanguageList(List<string> languageList)
        {
            CleanContainer(languageButtonContainer);
            foreach (var language in languageList)
            {
                var labelText = language;
                var buttonObject = Instantiate(buttonPrefab);
                buttonObject.transform.SetParent(languageButtonContainer.transform);
                buttonObject.transform.localScale = Vector3.one;

                var buttonComponent = buttonObject.GetComponent<Button>();
                buttonComponent.onClick.AddListener(() => OnLanguageSelected(labelText));

                var text = buttonObject.GetComponentInChildren<TextMeshProUGUI>();
                // Unlike the other two builders, this one accepts a prefab with no text child and
                // leaves that button unlabelled.
                if (text != null)
                {
                    text.text = labelText;
                }
            }
        }

        public void ShowLevelButtonList(Dictionary<Progress, string> levelButtonData)
        {
            Log.Debug("ShowLevelButtonList");
            CleanContainer(mainButtonContainer);
            // Buttons are created in the dictionary's enumeration order, and Dictionary does not
            // promise that this matches insertion order.
            foreach (var pair in levelButtonData)
            {
                var labelText = pair.Value;
                var worldLevelPair = pair.Key;
                var buttonObject = Instantiate(buttonPrefab);
                buttonObject.transform.SetParent(mainButtonContainer.transform);
                buttonObject.transform.localScale = Vector3.one;

                var buttonComponent = buttonObject.GetComponent<Button>();
                // The Progress key is captured per button and passed unchanged to onLevelSelected
                // when the button is clicked.
                buttonComponent.onClick.AddListener(() => OnLevelSelected(worldLevelPair));

                var text = buttonObject.GetComponentInChildren<TextMeshProUGUI>();
                text.text = labelText;
            }
        }

        public void ShowLanguageSelection(bool show)
        {
            languageButtonContainer.SetActive(show);
        }

        // UI calls

        void OnScreenSelected(string screenId)
        {
            onScreenSelected(screenId);
        }

        void OnLanguageSelected(string language)
        {
            onLanguageSelected(language);
        }

        public void OnShowLevelSelection()
        {
            onShowLevelSelection();
        }

        void OnLevelSelected(Progress worldLevelPair)
        {
            onLevelSelected(worldLevelPair);
        }

        void CleanContainer(GameObject container)
        {
            // Destroy only takes effect at the end of the frame, so childCount stays fixed during
            // this loop and every child is visited. Buttons added in the same frame sit beside the
            // old ones until the old ones are gone.
            for (int i = 0; i < container.transform.childCount; i++)
            {
                Destroy(container.transform.GetChild(i).gameObject);
            }
        }
    }
}
