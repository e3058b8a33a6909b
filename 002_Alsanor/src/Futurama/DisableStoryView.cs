/*
 * Offers a choice between enabling and disabling story content. The text setters fill the labels,
 * and each button handler forwards its press as onEnableStory or onDisableStory. Both buttons
 * start locked in Awake and become usable only after the delay passed to EnableButtonsAfter.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class DisableStoryView:WireableView, IDisableStoryView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI captionLabel;
        public TextMeshProUGUI enableStoryButtonLabel;
        public TextMeshProUGUI disbaleStoryButtonLabel;
        public Image enableButtonImage;
        public Image disableButtonImage;
        public Button enableButton;
        public Button disableButton;
        public Material enabledMaterial;
        public Material disabledMaterial;

        public event Action onEnableStory = delegate{};
        public event Action onDisableStory = delegate{};

        public string titleText
        {
            set
            {
                titleLabel.text = value;
            }
        }

        public string captionText
        {
            set
            {
                captionLabel.text = value;
            }
        }

        public string enableStoryButtonText
        {
            set
            {
                enableStoryButtonLabel.text = value;
            }
        }

        public string disableStoryButtonText
        {
            set
            {
                disbaleStoryButtonLabel.text = value;
            }
        }

        /// <summary>
        /// Locks both buttons so nothing can be chosen before EnableButtonsAfter runs; if it is
        /// never called, they stay locked.
        /// </summary>
        void Awake()
        {
            enableButtonImage.material = disabledMaterial;
            disableButtonImage.material = disabledMaterial;
            enableButton.enabled = false;
            disableButton.enabled = false;
        }

        public void OnEnableStory()
        {
            onEnableStory();
        }
        
        public void OnDisableStory()
        {
            onDisableStory();
        }

        /// <summary>
        /// Invoke looks EnableButtons up by its name string, so renaming that method breaks this
        /// call; the delay is in seconds.
        /// </summary>
        public void EnableButtonsAfter(float delay)
        {
            Invoke("EnableButtons",delay);
        }

        void EnableButtons()
        {
            enableButtonImage.material = enabledMaterial;
            disableButtonImage.material = enabledMaterial;
            enableButton.enabled = true;
            disableButton.enabled = true;
        }
    }
}
