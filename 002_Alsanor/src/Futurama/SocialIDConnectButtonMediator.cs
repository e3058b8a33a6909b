using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Keeps the social id sign-in button's label and visibility in step with the login state and
	/// the current language; a click signs in, or out where the button allows it.
	/// </summary>
	public class SocialIDConnectButtonMediator : Mediator<ISocialIDConnectButtonView>
	{
		[Inject] public ISocialIdentityService socialIdentityService { get; set; }
		[Inject] public SocialIDLoginStatusChangedSignal loginStatusChanged { get; set; }
		[Inject] public ILocalizationService localizationService { get; set; }
		[Inject] public LanguageChangedSignal languageChanged { get; set; }

		public override void OnRegister()
		{
			view.onClick += OnClick;
			loginStatusChanged.AddListener(OnLoginStatusChanged);
			languageChanged.AddListener(UpdateLoginLabel);
			// The status signal only reports later changes, so the label is set once now.
			UpdateLoginLabel();
			base.OnRegister();
		}

		public override void OnRemove()
		{
			view.onClick -= OnClick;
			loginStatusChanged.RemoveListener(OnLoginStatusChanged);
			languageChanged.RemoveListener(UpdateLoginLabel);
			base.OnRemove();
		}

		private void OnLoginStatusChanged(SocialIdentityService.LoginState state)
		{
			UpdateLoginLabel();
		}

		private void UpdateLoginLabel()
		{
			bool loggedIn = socialIdentityService.loginState == SocialIdentityService.LoginState.LoggedIn;
			view.loginButtonText = localizationService.GetText(loggedIn && view.canLogout ? "button_logout" : "button_login");
			view.isActive = true;
			// Buttons that cannot log out hide once logged in.
			if (!view.canLogout)
			{
				view.isVisible = !loggedIn;
			}
		}

		private void OnClick()
		{
			if (socialIdentityService.loginState == SocialIdentityService.LoginState.LoggedIn && view.canLogout)
			{
				socialIdentityService.SignOut();
			}
			else
			{
				socialIdentityService.ForceValidateIdentities();
			}
		}
	}
}
