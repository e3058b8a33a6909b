using System;
using strange.extensions.command.impl;
using Alsanor.Services.Identity;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Switches to the new identity at once for the first-run conflict type; any other conflict
	/// opens the resolve popup.
	/// </summary>
	public class ResolveIdentityConflict : Command
	{
		[Inject]
		public IdentityConflict identityConflict { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public SyncUserSignal syncUser { get; set; }

		[Inject]
		public ISocialIdentityService socialIdentityService { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		public override void Execute()
		{
            // when the game is run for the first time, and then the fb-identity conflict change event occurs, we switch to the new/fb-identity automatically
			if (identityConflict.ConflictType == ConflictType.OldStateVsNewIdState)
			{
                Log.InfoFormat ("SOCIAL ID : RESOLVING ID CONFLICT -> AUTO SWITCHING TO NEW ID {0}/{1}", identityConflict.NewPassport.UserId, identityConflict.NewPassport.UserName);
                // register new
                identityConflict.ContinueWith(identityConflict.NewPassport);

                // Local copies hold the services for the callback after the command ends.
                var syncUser_ = syncUser;
                var socialIdentityService_ = socialIdentityService;
                // to make sure that when the fb/id conflicts is resolved, we perform a sync
                socialIdentityService.conflictResolutionComplete = result => {
                    if (result == IdentityResult.IdentityChangedFromNone)
                    {
                        syncUser_.Dispatch(0, () => { });
                    }
                    else
                    {
                        Log.Error ("SOCIAL ID: CONFLICT RESOLUTION ENDED WITH WRONG RESULT " + result, String.Empty);
                    }
                    // unregister this
                    socialIdentityService_.conflictResolutionComplete = null;
                };
			}
			else
			{
				uiState.identityConflict.identityConflict = identityConflict;
				uiState.identityConflict.shouldShowResolvePopup = true;
			}
		}
	}
}
