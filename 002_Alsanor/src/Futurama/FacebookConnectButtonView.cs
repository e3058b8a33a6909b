/*
 * Unity view for the Facebook connect button. Inspector fields choose the context, which decides
 * the label key, and whether the button may log out. Write-only properties let the mediator set
 * the label text, whether the button is enabled and whether the object is active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Strange.StrangeIoC.scripts.framework;
using Alsanor.Strange.Mediators;
using TMPro;
using Alsanor.Foundation;

namespace Alsanor.Futurama
{
	public class FacebookConnectButtonView : MediatableView, IFacebookConnectButtonView
	{
		public enum Context
		{
			Settings,
			Start,
			Inbox,
			Popup
		}
		private Button _button;
		public bool useLogout;
		public TextMeshProUGUI loginButtonLabel;
		public Context context = Context.Settings;
		
		public bool canLogout {
			get { return useLogout; }
		}
		/// <summary>
		/// Starts with an empty handler, so OnLogin can raise it even with no subscribers.
		/// </summary>
		public event Action onClick = delegate { };

		public string loginButtonText
		{
			set
			{
				// A missing label is tolerated, and the text is then dropped.
				if (loginButtonLabel)
				{
					loginButtonLabel.text = value;
				}
			}
		}

		public bool isActive
		{
			set {
				// Toggles the Button component itself, so a disabled button ignores input.
				_button.enabled = value;
			}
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
			base.Awake();
		}

		public Context GetContext()
		{
			return context;
		}

		public void OnLogin()
		{
			onClick();            
		}
	}
}
