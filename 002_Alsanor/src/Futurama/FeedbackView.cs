/*
 * Exposes a feedback prompt to its mediator: write-only text properties push strings into three
 * TextMeshPro labels, and the public OnContinue and OnQuit methods raise matching events.
 */
using System;
using TMPro;

namespace Alsanor.Futurama
{
    public class FeedbackView : WireableView, IFeedbackView
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI caption;
        public TextMeshProUGUI continueLabel;

        /// <summary>
        /// Empty default handlers let these events fire even when nothing has subscribed.
        /// </summary>
        public event Action onContinue = () => { };
        public event Action onQuit = () => { };

        public string titleText { set { title.text = value; } }
        public string captionText { set { caption.text = value; } }
        public string continueText { set { continueLabel.text = value; } }

        public void OnContinue() { onContinue(); }
        public void OnQuit() { onQuit(); }
    }
}
