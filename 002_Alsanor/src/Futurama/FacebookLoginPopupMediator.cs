/*
 * Mediates the Facebook login popup. WireUp subscribes to the close event and the hide signal and
 * ends the loading screen. OnShow records a tracking event, and RefreshView fills localized texts
 * and the currency reward from settings. Closing advances to the next level with a delayed map,
 * and the hide signal hides the managed view.
 */
using System.Collections.Generic;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class FacebookLoginPopupMediator : ManagedMediator<IFacebookLoginPopupView>
    {
        [Inject] public ILoadingScreenService loadingScreenService { get; set; }
		[Inject] public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }
		[Inject] public IUser user { get; set; }
        [Inject] public ISettings settings { get; set; }
        [Inject] public ILevelDataProvider levelDataProvider { get; set; }
        [Inject] public HideFacebookPopupSignal hideFacebookPopup { get; set; }
        [Inject] public ITrackingService trackingService { get; set; }

        protected override void WireUp()
        {
			view.onClose += OnClose;
            hideFacebookPopup.AddListener(OnHideFacebookPopup);
            loadingScreenService.FinishLoading();
        }

        protected override void TearDown()
		{
			view.onClose -= OnClose;
            hideFacebookPopup.RemoveListener(OnHideFacebookPopup);
		}

        protected override void OnShow()
        {
          base.OnShow();
          // Records a FacebookLogin event tagged as coming from the popup each time it is shown.
          trackingService.TrackEvent("FacebookLogin", new Dictionary<string, object> { { "st1", "Popup" } });
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_facebook_popup_title");
            view.desciptionText = localizationService.GetText("ui_facebook_popup_description");
            view.infoText = localizationService.GetText("ui_facebook_popup_info");
            view.currencyFreeText = localizationService.GetText("ui_facebook_popup_free_label");
            // Both free labels use the same localization key.
            view.shipFreeText = localizationService.GetText("ui_facebook_popup_free_label");
            view.currencyAmountText = settings.facebookLogin.currencyReward.ToString();
        }

        private void OnHideFacebookPopup()
        {
            // No follow-up is needed after hiding, so the completion callback is empty.
            _managedView.Hide(() => { });
        }

		private void OnClose()
		{
			// Taps are ignored unless the managed view currently accepts input.
			if (IsAcceptingInput())
			{
				bool delayMap = true;
			    // Passes this screen's id with delayMap set to true to the next-level signal.
			    advanceToNextLevel.Dispatch(_screenId, delayMap);
			}
		}
    }
}
