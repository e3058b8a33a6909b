/*
 * Runs the screen where the player picks between the current account and another identity when an
 * identity conflict is pending. RefreshView takes the conflict out of uiState, asks the identity
 * service for extra data on the new state and fills the button texts; OnIdConflictDataAvailable
 * later adds the new account's level. Keeping the current id completes at once, while switching
 * blocks input, shows loading and waits for conflictResolutionComplete. On an identity change that
 * callback resets progress, syncs the user and routes to first-session setup or the world map.
 * WireUp and TearDown attach and detach the view and service callbacks.
 */
using strange.extensions.mediation.impl;
using System;
using Alsanor.Foundation.Husky;
using Alsanor.Futurama.Analytics.Breadcrumbs;
using Alsanor.Lambda.Control.Monad;
using Alsanor.Services.Identity;
using Alsanor.Foundation.Husky.Log;

namespace Alsanor.Futurama
{
    public class IdentityConflictMediator : ManagedMediator<IIdentityConflictView>
    {
        [Inject]
        public ISocialIdentityService socialIdentityService { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SyncUserSignal syncUser { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public InitFirstSessionSignal initFirstSession { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        /// <summary>
        /// Conflict taken from uiState in RefreshView; set back to null once a choice is made or
        /// resolution completes, so a later press goes to NoConflictAvailable.
        /// </summary>
        private IdentityConflict _identityConflict;
        /// <summary>
        /// Set when switching to the new id and cleared only when resolution completes, in either
        /// branch of OnConflictResolutionComplete.
        /// </summary>
        private bool _inputBlocked;

        protected override void WireUp()
        {
            // Both handlers go through ExecuteIfAcceptingInput before reaching the view;
            // IsAcceptingInput is overridden below to add the _inputBlocked check.
            view.chooseCurrentId = ExecuteIfAcceptingInput(OnChooseCurrentId);
            view.chooseNewId = ExecuteIfAcceptingInput(OnChooseNewId);
            socialIdentityService.idConflictDataAvailable = OnIdConflictDataAvailable;
        }

        protected override void TearDown()
        {
            // Empty lambdas rather than null, because the view invokes these actions with no null
            // check and a press after teardown would otherwise throw.
            view.chooseCurrentId = () => { };
            view.chooseNewId = () => { };

            socialIdentityService.idConflictDataAvailable = null;
            // Cleared so that a resolution result arriving after teardown no longer reaches this
            // mediator.
            socialIdentityService.conflictResolutionComplete = null;
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Reset this flag to avoid loop when coming back into the app
            uiState.identityConflict.shouldShowResolvePopup = false;
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_identityconflict_title");
            view.infoText = localizationService.GetText("ui_identityconflict_description");

            if (uiState.identityConflict.identityConflict != null)
            {
                // get and remove conflict
                _identityConflict = uiState.identityConflict.identityConflict;
                uiState.identityConflict.identityConflict = null;

                // An absent NewStateId becomes empty, so no fetch is made; a fetch answers through
                // OnIdConflictDataAvailable.
                string newStateId = _identityConflict.NewStateId.ValueOr(string.Empty);
                if (newStateId != string.Empty)
                {
                    socialIdentityService.FetchIdConflictData(newStateId);
                }

                // show texts    
                Passport currentPassport = _identityConflict.CurrentPassport.ValueOr(null);
                // The current-account button shows the present user's level progress next to the
                // current passport's name.
                int level = user.levelProgress.ToInt();
                view.chooseCurrentText = localizationService.GetText("ui_identityconflict_continue", currentPassport.UserName, level);

                if (_identityConflict.ConflictType == ConflictType.OldIdStateVsNewId)
                {
                    view.chooseNewText = localizationService.GetText("ui_identityconflict_switch_to_new", _identityConflict.NewPassport.UserName);
                }
                else if (_identityConflict.ConflictType == ConflictType.OldIdStateVsNewIdState)
                {
                    // "?" fills the level slot until OnIdConflictDataAvailable rewrites this text
                    // with newIdGlobalLevelIndex; other conflict types leave chooseNewText
                    // unchanged.
                    view.chooseNewText = localizationService.GetText("ui_identityconflict_switch_to_existing", _identityConflict.NewPassport.UserName, "?");
                }
            }
        }

        protected override bool IsAcceptingInput()
        {
            // Block input while switching id
            return base.IsAcceptingInput() && !_inputBlocked;
        }

        private void OnIdConflictDataAvailable(IdConflictData idConflictData)
        {
            // Only OldIdStateVsNewIdState shows a level in its text, so other conflict types ignore the
            // data, and so does a choice already made, which cleared the conflict.
            if (_identityConflict != null && _identityConflict.ConflictType == ConflictType.OldIdStateVsNewIdState) view.chooseNewText = localizationService.GetText("ui_identityconflict_switch_to_existing", _identityConflict.NewPassport.UserName, idConflictData.newIdGlobalLevelIndex);
        }

        private void OnChooseCurrentId()
        {
            if (_identityConflict == null)
            {
                NoConflictAvailable();
                return;
            }

            Log.Info("SOCIAL ID : RESOLVE CONFLICT USING CURRENT ID");
            LogPassBook(_identityConflict.CurrentPassport.ValueOr(null));
            // Keeping the current id needs no loading screen, input block or completion callback.
            _identityConflict.ContinueWith(_identityConflict.CurrentPassport.ValueOr(null));

            // The event name is the screen id with "!Continue" appended.
            managedViewEvent.Dispatch(_screenId + "!Continue");

            _identityConflict = null;
        }

        /// <summary>
        /// Logs the user name, user id and provider id of the passport being chosen.
        /// </summary>
        private void LogPassBook(Passport passport)
        {
            Log.InfoFormat("SOCIAL ID : PASSBOOK USER_NAME = {0}, USER_ID = {1}, PROVIDER = {2}", passport.UserName, passport.UserId, passport.ProviderId);
        }

        private void OnChooseNewId()
        {
            if (_identityConflict == null)
            {
                NoConflictAvailable();
                return;
            }

            // Input is blocked and loading starts before ContinueWith, so the player cannot press
            // again while the switch runs.
            _inputBlocked = true;
            loadingScreenService.StartLoading();

            Log.Info("SOCIAL ID : RESOLVE CONFLICT USING NEW ID");
            LogPassBook(_identityConflict.NewPassport);
            // The callback is registered before ContinueWith, so even a completion raised during
            // that call reaches OnConflictResolutionComplete.
            socialIdentityService.conflictResolutionComplete = OnConflictResolutionComplete;
            _identityConflict.ContinueWith(_identityConflict.NewPassport);
        }

        private void OnConflictResolutionComplete(Services.Identity.IdentityResult result)
        {
            Log.Info("SOCIAL ID : CONFLICT RESOLUTION COMPLETE -> UPDATING USER DATA");

            if (result == IdentityResult.IdentityChangedToNew || result == IdentityResult.IdentityChanged)
            {
                // Progress is cleared before the sync so that the synced data replaces it.
                user.ResetProgressData();
                // Fields are copied into locals that the sync callback captures; uiState and
                // _inputBlocked are still read through the mediator itself.
                ManagedViewEventSignal managedViewEvent_ = managedViewEvent;
                ILevelDataProvider levelDataProvider_ = levelDataProvider;
                IUser user_ = user;
                ILoadingScreenService loadingScreenService_ = loadingScreenService;
                InitFirstSessionSignal initFirstSession_ = initFirstSession;

                // Everything inside the lambda runs only when syncUser calls back, which can be
                // after the conflict has been cleared below.
                syncUser.Dispatch(5.0f,
                    () =>
                    {
                        loadingScreenService_.StartLoading();

                        // Indices are clamped at 0, e.g. a highestLevelIndex of -1 selects level
                        // 0.
                        levelDataProvider_.SetCurrentWorld(Math.Max(0, user_.highestWorldIndex));
                        levelDataProvider_.SetCurrentLevel(Math.Max(0, user_.highestLevelIndex));
                        levelDataProvider_.SetHardMode(user_.GetCurrentHardMode());

                        managedViewEvent_.Dispatch("!Reset");

                        // A level index of -1 in world 0 means no level is finished yet, so the
                        // first-session flow starts; otherwise the world map is reset and shown.
                        if (user_.highestLevelIndex == -1 && user_.highestWorldIndex == 0)
                        {
                            initFirstSession_.Dispatch();
                        }
                        else
                        {
                            uiState.worldMap.Reset();
                            managedViewEvent_.Dispatch("!ShowWorldMap");
                        }

                        // Input stays blocked until the sync callback has finished routing.
                        _inputBlocked = false;
                    });
            }
            else
            {
                // Any other result leaves the current account in place, so the loading screen ends
                // and input is opened again.
                Log.Error("SOCIAL ID : WRONG FINAL STATE AFTER USER SWITCH " + result, string.Empty);
                loadingScreenService.FinishLoading();
                _inputBlocked = false;
            }

            // Runs after both branches: the callback is detached and the conflict dropped, so
            // further presses fall through to NoConflictAvailable.
            socialIdentityService.conflictResolutionComplete = null;
            _identityConflict = null;
        }

        /// <summary>
        /// Fallback for a press with no conflict held: logs an error, resets the world map and
        /// navigates to it.
        /// </summary>
        private void NoConflictAvailable()
        {
            Log.Error("ID CONFLICT SCREEN SHOWN BUT NO ID CONFLICT AVAILABLE", string.Empty);
            uiState.worldMap.Reset();
            managedViewEvent.Dispatch("!ShowWorldMap");
        }
    }
}
