/*
 * Unity view for the announcement popup: setters copy text into labels and toggle the close
 * button, and UI button handlers raise onButton and onClose.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class AnnouncementView : WireableView, IAnnouncementView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI buttonLabel;
        public GameObject closeButton;

        /// <summary>
        /// Starting with an empty handler keeps the events non-null, so the On methods work before
        /// a mediator subscribes and after it unsubscribes.
        /// </summary>
        public event System.Action onButton = () => { };
        public event System.Action onClose = () => { };

        public string titleText { set { titleLabel.text = value; } }
        public string desriptionText { set { descriptionLabel.text = value; } }
        public string buttonText { set { buttonLabel.text = value; } }
        public bool showCloseButton { set { closeButton.SetActive(value); } }

        public void OnClose()
        {
            onClose();
        }

        public void OnButton()
        {
            onButton();
        }
      
    }
}
