using System;
using Alsanor.Services.Identity;

namespace Alsanor.Futurama
{
    /**
     * \brief Manages SBS and FB ids and handles potential conflicts.
     *
     * It can come to conflicts when the user logs in to SBS and FB at the same time.
     */
    public interface ISocialIdentityService
    {
        /// <summary>
        /// When false, the service does not run identity checks.
        /// </summary>
        bool active { get; set; }
        SocialIdentityService.LoginState loginState { get; }
        ResolveIdentityConflictSignal resolveIdentityConflict { set; }
        SocialIDLoginStatusChangedSignal socialIDLoginStatusChanged { set; }

        /// <summary>
        /// These callbacks are set by the owner; the service calls them when conflict data arrives
        /// and when a conflict is resolved.
        /// </summary>
        Action<IdConflictData> idConflictDataAvailable { set; }
        Action<IdentityResult> conflictResolutionComplete { set; }

        /// <summary>
        /// Fetches conflict data for the SBS user, which arrives through idConflictDataAvailable.
        /// </summary>
        void FetchIdConflictData(string sbsUserId);
        /// <summary>
        /// Runs validation now, without waiting for a login change.
        /// </summary>
        void ForceValidateIdentities();
        void SignOut();
    }
}
