/*
 * Unity view for the extra health screen. It sets a health bar fill, several labels and two button
 * events that simply forward to whoever has subscribed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
	public class ExtraHealthView : WireableView, IExtraHealthView
	{
		public Image healthBar;
		public TextMeshProUGUI extraHealthTitleLabel;
		public TextMeshProUGUI extraHealthMessageLabel;
		public TextMeshProUGUI extraHealthButtonLabel;
		public TextMeshProUGUI extraHealthButtonPriceLabel;
		public TextMeshProUGUI continueButtonLabel;

		public event Action onBuyHealth
		{
			add { _onBuyHealth += value; }
			remove { _onBuyHealth -= value; }
		}

		public event Action onContinue
		{
			add { _onContinue += value; }
			remove { _onContinue -= value; }
		}

		/// <summary>
		/// The value becomes the Image fill amount, which Unity keeps in 0..1. For example, 0.5
		/// shows a half-filled bar.
		/// </summary>
		public float health
		{
			set { healthBar.fillAmount = value; }
		}

		public string extraHealthTitleText
		{
			set { extraHealthTitleLabel.text = value; }
		}

		public string extraHealthMessageText
		{
			set { extraHealthMessageLabel.text = value; }
		}

		public string extraHealthButtonText
		{
			set { extraHealthButtonLabel.text = value; }
		}

		public string extraHealthButtonPriceText
		{
			set { extraHealthButtonPriceLabel.text = value; }
		}

		public string continueButtonText
		{
			set { continueButtonLabel.text = value; }
		}

		public void OnBuyHealth()
		{
			_onBuyHealth();
		}

		public void OnContinue()
		{
			_onContinue();
		}

		/// <summary>
		/// Unlike the no-op defaults in the other views, these start empty. A subscriber has to be
		/// attached before OnBuyHealth or OnContinue is called.
		/// </summary>
		private Action _onBuyHealth;
		private Action _onContinue;
	}
}
