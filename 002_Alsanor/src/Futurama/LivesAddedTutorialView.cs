/*
 * Unity view for the lives-purchase tutorial screen. It holds write-only label setters and
 * forwards the continue button to onContinue.
 */
using System;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class LivesAddedTutorialView : WireableView, ILivesAddedTutorialView
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI textLabel;
		public TextMeshProUGUI descriptionLabel;
		public TextMeshProUGUI bucksLabel;
		public TextMeshProUGUI buttonLabel;

		/// <summary>
		/// No default handler is set, so OnContinue depends on the mediator having subscribed in
		/// WireUp.
		/// </summary>
		private Action _onContinue;

		public event Action onContinue
		{
			add { _onContinue += value; }
			remove { _onContinue -= value; }
		}

		public string titleText
		{
			set { titleLabel.text = value;	}
		}

		public string freeLivesText
		{
			set { textLabel.text = value; }
		}

		public string descriptionText
		{
			set { descriptionLabel.text = value; }
		}

		public string bucksText
		{
			set { bucksLabel.text = value; }
		}

		public string buttonContinueText
		{
			set { buttonLabel.text = value; }
		}

		public void OnContinue()
		{
			_onContinue();
		}
    }
}
