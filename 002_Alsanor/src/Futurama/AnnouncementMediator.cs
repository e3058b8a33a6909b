/*
 * Shows a server-provided announcement in the current language and controls how it can be left. A
 * non-blocking announcement can be closed, which starts the loading screen and, from its callback,
 * dispatches InitSessionSignal. The action button opens the announcement link when one is present
 * and then takes the same close path.
 */
using System.Collections.Generic;
using Alsanor.Futurama.UI.UIFlow;

namespace Alsanor.Futurama
{
    public class AnnouncementMediator : ManagedMediator<IAnnouncementView>
    {
        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public IAnnouncement announcement { get; set; }

        [Inject]
        public InitSessionSignal initSession{ get; set; }
        
        protected override void WireUp ()
        {
            view.onClose += OnClose;
            view.onButton += OnButton;
        }

        protected override void TearDown ()
        {
            view.onClose -= OnClose;
            view.onButton -= OnButton;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The loading screen is finished once the announcement is on screen.
            loadingScreenService.FinishLoading();
        }

        public override void RefreshView ()
        {
            base.RefreshView();

            string langCode = localizationService.currentLanguage;

            view.titleText = GetLocalizedText(langCode, announcement.headline);
            view.desriptionText = GetLocalizedText(langCode, announcement.description);
            view.buttonText = GetLocalizedText(langCode, announcement.button);
            view.showCloseButton = !announcement.isBlocking;
        }

        private void OnClose()
        {
            // A blocking announcement ignores close, so the player cannot get past it from this
            // popup.
            if (IsAcceptingInput() && !announcement.isBlocking)
            {
                loadingScreenService.StartLoading(() =>
                {
                    initSession.Dispatch(); 
                });
            }
        }

        private void OnButton()
        {
            if (IsAcceptingInput())
            {
                if (!string.IsNullOrEmpty(announcement.link))
                {
                    UnityEngine.Application.OpenURL(announcement.link);
                }

                // For a blocking announcement this close does nothing, so the popup stays up after
                // the link opens.
                OnClose();
            }
        }

        private string GetLocalizedText (string langCode, Dictionary<string,string> locaDict)
        {
            // Missing languages fall back to English; if "en" is also missing, the indexer throws
            // KeyNotFoundException.
            if(!locaDict.ContainsKey(langCode))
            {
                langCode = "en"; // Set lang code to fallback language
            }

            return locaDict[langCode];
        }

    }
}
