/*
 * Connects the developer options view to user data. View events do four things: reset progress
 * data and quit, clear progress markers and save, add every boost unlock marker, or close the
 * screen. WireUp subscribes the four view events and TearDown removes the same four, so the two
 * lists must change together. The reset path clears the user's progress data first and then leaves
 * file deletion and quitting to the view.
 */
using System;
using strange.extensions.signal.impl;
using UnityEngine;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class DeveloperMediator : ManagedMediator<IDeveloperView>
    {
        [Inject]
        public IUser user {get;set;}

        [Inject]
        public SaveUserSignal saveUser{ get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public ITimeService timeService { get; set; }
        
        protected override void WireUp()
        {
            view.onClose +=  OnClose;
            view.onResetApp += OnResetApp;
            view.onResetProgressMarker+= OnResetProgressMarker;
            view.onUnlockBoosts += OnUnlockBoosts;
            
            RefreshOptions(true);
        }

        protected override void TearDown()
        {
            view.onClose -=  OnClose;
            view.onResetApp -= OnResetApp;
            view.onResetProgressMarker-= OnResetProgressMarker;
			view.onUnlockBoosts -= OnUnlockBoosts;
        }
        
        public override void RefreshView()
        {
            RefreshOptions(false);
        }

        private void RefreshOptions(bool withHandlers)
        {
			var leftOption = localizationService.GetText("ui_settings_left_option");
			var rightOption = localizationService.GetText("ui_settings_right_option");
        }

        private void OnClose()
        {
            audioService.Play(AudioId.NegativeButton, CharacterId.Default);
            // Closing plays the negative button sound, then dispatches the screen id with the
            // suffix "!Close" through the shared managed-view event.
            managedViewEvent.Dispatch(_screenId + "!Close");
        }

        private void OnLockWorldMapMovementUpdated(bool isOn)
        {
            
        }
        
        private void OnShipHideUpdate(bool isOn)
        {

        }

        private void OnResetApp()
        {
            // Progress data is reset in memory before the view deletes the storage files and
            // quits.
            user.ResetProgressData();
            view.ResetAndQuitApp();
        }

        private void OnResetProgressMarker()
        {
            user.progressMarkers.Reset();
            // The markers are cleared first, and then a save is dispatched with the argument
            // false.
            saveUser.Dispatch(false);
        }


        private void OnUnlockBoosts()
        {
            Log.Info("Unlock all boosts!");
            // Walks every value of BoostType and adds the unlock marker for each one.
            foreach (BoostType boost in Enum.GetValues(typeof(BoostType)))
            {

                var markerName = ProgressMarkerHelper.GetMarkerForBoostUnlocked(boost);
                

                // The IsSet check keeps a marker that is already set from being added a second
                // time.
                if (!user.progressMarkers.IsSet(markerName))
                {
                    user.progressMarkers.Add(markerName);
                }
            }
        }
    }
}
