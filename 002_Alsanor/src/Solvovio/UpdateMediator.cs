/*
 * Drives the update-required screen. WireUp subscribes to the view's update button, ends the
 * loading screen and fills in the localized texts. Pressing the button dispatches the
 * redirect-to-update-site signal, and TearDown removes the handler.
 */
using Alsanor.Wallet;
using Alsanor.Foundation.Json;

namespace Alsanor.Solvovio
{
    public class UpdateMediator : ManagedMediator<IUpdateView>
    {
        [Inject]
        public RedirectToUpdateSiteSignal redirectToUpdateSite { get; set; }
        
        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }
        
        protected override void WireUp()
        {
            view.onUpdate += Update;

            // The loading screen is ended here because this mediator has no other step that ends
            // it.
            loadingScreenService.FinishLoading();
            RefreshView();
        }

        protected override void TearDown()
        {
            view.onUpdate -= Update;
        }

        public override void RefreshView()
        {   
            view.titleText = localizationService.GetText("ui_update_title");
            view.updateText = localizationService.GetText("ui_update_update");
            view.captionText = localizationService.GetText("ui_update_caption");
        }
        
        private void Update()
        {
            redirectToUpdateSite.Dispatch();
        }
    }
}
