/*
 * Yes/no prompt view: four write-only properties set the title, caption and button labels, and
 * OnYes and OnNo raise events that a mediator subscribes to.
 */
using System;
using TMPro;

namespace Alsanor.Futurama
{
    public class LikeUsView : WireableView, ILikeUsView
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI caption;
        public TextMeshProUGUI yesLabel;
        public TextMeshProUGUI noLabel;

        /// <summary>
        /// Both start with empty handlers, so raising them never meets a null delegate.
        /// </summary>
        public event Action onYes = () => { };
        public event Action onNo = () => { };

        public string titleText { set { title.text = value; } }
        public string captionText { set { caption.text = value; } }
        public string yesText { set { yesLabel.text = value; } }
        public string noText { set { noLabel.text = value; } }

        public void OnYes() { onYes(); }
        public void OnNo() { onNo(); }
    }
}
