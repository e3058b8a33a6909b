/*
 * Login button view. It exposes an onClick event raised by OnLogin, a logout flag set in the
 * inspector, and write-only setters for the label text, button enablement and visibility. On Awake
 * it shows the object, enables the button, shows the Google Play icon and hides the Game Center
 * and busy icons before running the base Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Strange.Mediators;

namespace Alsanor.Solvovio
{
	public class SocialIDConnectButtonView : MediatableView, ISocialIDConnectButtonView
	{
		public bool useLogout;

		public TMPro.TextMeshProUGUI loginButtonLabel;

		public GameObject googlePlayIcon;

		public GameObject gameCenterIcon;

		public GameObject busyIcon;

		private Button _button;

		public event Action onClick
		{
			add
			{
				_onClick += value;
			}
			remove
			{
				_onClick -= value;
			}
		}

		public bool canLogout
		{
			get { return useLogout; }
		}

		public string loginButtonText
		{
			set
			{
				if (loginButtonLabel)
				{
					loginButtonLabel.text = value;
				}
			}
		}

		public bool isActive
		{
			// Enables or disables only the Button component; the object stays visible.
			set { _button.enabled = value; }
		}

		public bool isVisible
		{
			set { gameObject.SetActive(value); }
		}

		protected override void Awake()
		{
			_button = GetComponent<Button>();
			isVisible = true;
			isActive = true;
			SetSocialIconActive(true);
			busyIcon.SetActive(false);
			base.Awake();
		}

		private void SetSocialIconActive(bool active)
		{
			googlePlayIcon.SetActive(active);
			gameCenterIcon.SetActive(false);
		}

		/// <summary>
		/// Starts as a no-op, so OnLogin can invoke it with no subscribers.
		/// </summary>
		private Action _onClick = () => {};
		public void OnLogin()
		{
			_onClick();
		}
	}
}
