/*
 * The won banner view. Show plays the IN animation and arms _canHide. Hide plays the OUT animation
 * once and passes along the onContinue handler. Taps anywhere on it raise onClick, which the
 * mediator wires to hiding.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

namespace Alsanor.Futurama
{
	public class WonBannerView : BannerView, IPointerClickHandler, IWonBannerView
	{
		public TextMeshProUGUI titleLabel;

		private bool _canHide;

		public event Action onClick;

		public event Action onContinue;

		public string titleText
		{
			set
			{
				titleLabel.text = value;
			}
		}

		public void Show()
		{
			TriggerAnimation("IN");
			_canHide = true;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			onClick();
		}

		public void Hide()
		{
			// Stops a second Hide, from a click or from the timed hide, from replaying OUT or
			// passing onContinue again before the next Show.
			if(_canHide)
			{
				// Captures the handlers subscribed at this moment.
				var handler = onContinue;
				TriggerAnimation("OUT", 0, handler); 
				_canHide = false;
			}
		}
	}
}
