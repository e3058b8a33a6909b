/*
 * Gives managed mediators one helper that asks the ShouldShowInterstitial signal for a decision.
 * It then tells the interstitial service whether to fetch content, and either shows an
 * interstitial or continues straight away.
 */
using strange.extensions.mediation.impl;

namespace Alsanor.Futurama
{

    public class InterstitialEnabledManagedMediator<T> : ManagedMediator<T> where T : IWireableView
    {
        [Inject]
        public ShouldShowInterstitialSignal shouldShowInterstitial { get; set; }

        [Inject]
        public IInterstitialsService interstitialService { get; set; }

        protected void ShowInterstitialIfWanted(System.Action onContinue, bool useDefaultLoadingScreenBehaviour = true)
        {
            var returnValue = new ReturnValue<ShouldShowInterstitial.Result>();
            shouldShowInterstitial.Dispatch(returnValue);
            // Content is requested for both LoadInterstitials and ShowInterstitials, so loading
            // can start before an interstitial is shown.
            interstitialService.shouldRequestContent = returnValue.value == ShouldShowInterstitial.Result.LoadInterstitials || returnValue.value == ShouldShowInterstitial.Result.ShowInterstitials;

            // Shown only for ShowInterstitials with content already available, and the service
            // then receives onContinue; in every other case onContinue runs immediately.
            if (interstitialService.contentAvailable && returnValue.value == ShouldShowInterstitial.Result.ShowInterstitials)
            {
                interstitialService.Show(onContinue, useDefaultLoadingScreenBehaviour);
            }
            else
            {
                onContinue.Invoke();
            }
        }
    }
}
