/*
 * A speech bubble whose appearance is driven by an Animator or, when hasAnimation is off, by
 * switching the label and tap indicator on and off. Text reaches the label only through ShowText,
 * while the animated Show clears the label and fires a trigger.
 */
using Alsanor.Futurama;

namespace Alsanor.Futurama
{

	using UnityEngine;
	using TMPro;

	public class TutorialSpeechBubble : TutorialSpeechBubbleBase
	{
		public TextMeshProUGUI bubbleLabel;
		public Animator animator;
		public GameObject tapIndicator;
        public bool hasAnimation = true;

        void Start()
		{
			bubbleLabel.text = string.Empty;
			showIndicator = false;
		}

		public override void Show()
		{
			tapIndicator.SetActive(showIndicator);

		    if (!hasAnimation)
		    {
                bubbleLabel.gameObject.SetActive(true);
		        ShowText();
		        return;
		    }

		    // Only the HIDDEN and IN states react: HIDDEN plays in and IN plays outin. In any
		    // other state the call changes only the tap indicator.
		    var animState = animator.GetCurrentAnimatorStateInfo (0);
			if(animState.IsName("HIDDEN"))
			{
				bubbleLabel.text = string.Empty;
				SetAnimatorTrigger("in");
			}
			else if(animator.GetCurrentAnimatorStateInfo(0).IsName("IN"))
			{
				bubbleLabel.text = string.Empty;
				SetAnimatorTrigger("outin");
			}
		}

		public override void Hide()
		{
			// Clearing currentText lets TutorialUIView.Show treat the same text as new and show it
			// again.
			currentText = string.Empty;
            if (hasAnimation)
            {
                SetAnimatorTrigger("hide");
            }
		    else
		    {
                bubbleLabel.gameObject.SetActive(false);
                tapIndicator.SetActive(false);
            }

        }

		public void JustOut()
		{
			SetAnimatorTrigger("out");
		}

		public void ShowText()
		{
			bubbleLabel.text = currentText;
		}

		public void HideText()
		{
			bubbleLabel.text = string.Empty;
		}

		private void SetAnimatorTrigger(string trigger)
		{
			// Triggers stay set until the Animator uses them, so the others are cleared first to
			// stop a stale one from firing after this one.
			animator.ResetTrigger("in");
			animator.ResetTrigger("out");
			animator.ResetTrigger("outin");
			animator.ResetTrigger("hide");
			animator.SetTrigger(trigger);
		}
	}

}
