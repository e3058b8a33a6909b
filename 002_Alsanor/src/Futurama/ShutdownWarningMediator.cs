/*
 * Mediates the shutdown dialog. On show it picks either the shutdown texts or the warning texts by
 * comparing settings.shutdownDate with the local clock. On close or continue it counts the view,
 * saves the user and dispatches the next view event. The date is checked again on close, so a
 * dialog opened before the date and closed after it counts and routes as a shutdown.
 */
using System;

namespace Alsanor.Futurama
{
    public class ShutdownWarningMediator:ManagedMediator<IShutdownWarningView>
    {
        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IUIState uiState { get; set; }
        

        protected override void WireUp()
        {
            view.onClose += OnClose;
            view.onContinue += OnContinue;
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
            view.onContinue -= OnContinue;
        }

        /// <summary>
        /// Only the warning info text uses the formatted date; year, month and day go to the
        /// localization entry as separate arguments.
        /// </summary>
        protected override void OnShow()
        {
            string formattedDate = localizationService.GetText("minimap_date", new object[]
            {
                settings.shutdownDate.ToString("yyyy"),
                settings.shutdownDate.Month,
                settings.shutdownDate.Day
            });

            if (settings.shutdownDate < DateTime.Now)
            {
                view.titleText = localizationService.GetText("ui_shutdown_title");
                view.infoText = localizationService.GetText("ui_shutdown_info");
                view.extraText = localizationService.GetText("ui_shutdown_info_extra");
                view.buttonLabelText = localizationService.GetText("ui_shutdown_button");              
            }
            else
            {
                view.titleText = localizationService.GetText("ui_shutdown_warning_title");
                view.infoText = localizationService.GetText("ui_shutdown_warning_info", formattedDate);
                view.extraText = localizationService.GetText("ui_shutdown_warning_info_extra");
                view.buttonLabelText = localizationService.GetText("ui_shutdown_warning_button");                
            }
            
            base.OnShow();
        }

        /// <summary>
        /// Both buttons end here. shouldShowClaimOnClose is set in every case before either
        /// dispatch. After the date, a user without an active dailyBucks subscription is routed to
        /// "!ShowDialyBucksPopup"; everyone else gets "!CloseShutdownWarning".
        /// </summary>
        void OnClose()
        {
            if (settings.shutdownDate < DateTime.Now)
            {
                user.seenShutdownCount++;
            }
            else
            {
                user.seenWarningCount++;
            }
            saveUser.Dispatch(true);
            uiState.dailyBucks.shouldShowClaimOnClose = true;
            if(settings.shutdownDate < DateTime.Now && !user.dailyBucks.IsSubcriptionActive()){

                managedViewEvent.Dispatch("!ShowDialyBucksPopup");

            }
            else{
                managedViewEvent.Dispatch("!CloseShutdownWarning");
            }
        }

        void OnContinue()
        {
            OnClose();
        }
    }
}
