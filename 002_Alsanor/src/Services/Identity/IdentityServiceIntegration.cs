/*
 * Asks the backend, with a signed PUT per provider and user id, to link a sign-in passport to the
 * current user. The answer becomes an IdentityResult or, on HTTP 409, a conflict carrying a
 * continuation. That continuation calls Resolve, which either repeats the PUT with force=true or
 * adopts the user id from the 409 body and resets the passbook to the new passport. A request that
 * throws, or answers with any other non-200 status, counts as unverified rather than failing.
 */
using System;
using Alsanor.Foundation.Json;
using Alsanor.Lambda.Control.Concurrent;
using Alsanor.Lambda.Control.Monad;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Network;

namespace Alsanor.Services.Identity
{
	/// <summary>
	/// Links sign-in passports to backend users. A passport already linked to another user is a
	/// conflict: switching takes over that user, keeping moves the passport to the current user.
	/// </summary>
	public class IdentityServiceIntegration : IStateProvider
	{
		private readonly SbsCore _core;

		public IdentityServiceIntegration(SbsCore core)
		{
			_core = core;
		}

		public Async<Either<IdentityResult, IdentityConflictWithContinuation>> AssociatePrimaryIdentity(PassBook passbook, Identity identity)
		{
			return new Async<Either<IdentityResult, IdentityConflictWithContinuation>>(() => Associate(passbook, identity, false));
		}

		public Async<Either<IdentityResult, IdentityConflictWithContinuation>> AssociateSecondaryIdentity(PassBook passbook, Identity identity)
		{
			// Identical to AssociatePrimaryIdentity: force is false here too.
			return new Async<Either<IdentityResult, IdentityConflictWithContinuation>>(() => Associate(passbook, identity, false));
		}

		private Either<IdentityResult, IdentityConflictWithContinuation> Associate(PassBook passbook, Identity identity, bool force)
		{
			if (identity == null || identity.Passport == null)
			{
				// A missing identity or passport reports NoPrimaryIdentity without sending any
				// request.
				return Either.Success<IdentityResult, IdentityConflictWithContinuation>(IdentityResult.NoPrimaryIdentity);
			}
			Passport passport = identity.Passport;
			// The passport this passbook already holds for the same provider, or null; it chooses
			// both the conflict type and the success result.
			Passport current = passbook.GetIdentityOf(passport.ProviderId).ValueOr(null);
			SbsResponse response;
			try
			{
				// Provider and user id are escaped into the path, so an id containing a slash
				// stays one path segment.
				response = _core.Networking.SendRequest(new SbsRequest
				{
					Method = HttpMethod.PUT,
					Path = string.Format("/identity/{0}/{1}", Uri.EscapeDataString(passport.ProviderId), Uri.EscapeDataString(passport.UserId)),
					Query = force ? "force=true" : null,
					UseSignature = true,
					Body = JSON.Serialize(new System.Collections.Generic.Dictionary<string, object> { { "token", identity.AuthToken }, { "user_name", passport.UserName } })
				});
			}
			catch (Exception exception)
			{
				Utilities.Log.Warning("IdentityServiceIntegration - association not verified: " + exception.Message);
				return Either.Success<IdentityResult, IdentityConflictWithContinuation>(IdentityResult.IdentityUnverified);
			}
			if (response.StatusCode == 409)
			{
				// The 409 body names the user that already owns the passport; switching adopts
				// this id.
				string otherUserId = JSON.Deserialize(response.Body).GetString("user_id", null);
				// OldIdStateVsNewIdState when the passbook held a passport for this provider, else
				// OldStateVsNewIdState.
				ConflictType conflictType = current != null ? ConflictType.OldIdStateVsNewIdState : ConflictType.OldStateVsNewIdState;
				return Either.Failure<IdentityResult, IdentityConflictWithContinuation>(new IdentityConflictWithContinuation(
					conflictType,
					switchToNew => new Async<Either<IdentityResult, IdentityConflictWithContinuation>>(() => Resolve(passbook, identity, otherUserId, switchToNew)),
					current != null ? Maybe.Just(current) : Maybe.Nothing<Passport>(),
					passport,
					Maybe.Just(otherUserId)));
			}
			if (response.StatusCode != 200)
			{
				return Either.Success<IdentityResult, IdentityConflictWithContinuation>(IdentityResult.IdentityUnverified);
			}
			// Only a 200 records the passport. The result is first-time when none was held,
			// verified when the held user id matches, and changed otherwise, e.g. held "42" and
			// new "43" give IdentityChanged.
			passbook.Add(passport);
			if (current == null)
			{
				return Either.Success<IdentityResult, IdentityConflictWithContinuation>(IdentityResult.IdentityVerifiedFirstTime);
			}
			return Either.Success<IdentityResult, IdentityConflictWithContinuation>(
				current.UserId == passport.UserId ? IdentityResult.IdentityVerified : IdentityResult.IdentityChanged);
		}

		/// <summary>
		/// true: become the user that owns the passport; false: move the passport to this user.
		/// </summary>
		private Either<IdentityResult, IdentityConflictWithContinuation> Resolve(PassBook passbook, Identity identity, string otherUserId, bool switchToNew)
		{
			if (!switchToNew)
			{
				// Keeping the current user retries with force=true; another 409 would yield
				// another conflict through the same path.
				return Associate(passbook, identity, true);
			}
			// Checked before Clear, which would otherwise lose whether a passport for this
			// provider was held.
			bool hadPassport = passbook.GetIdentityOf(identity.Passport.ProviderId).ValueOr(null) != null;
			// The core takes the other user's id, and the passbook then holds only the new
			// passport.
			_core.UpdateUserId(otherUserId);
			passbook.Clear();
			passbook.Add(identity.Passport);
			return Either.Success<IdentityResult, IdentityConflictWithContinuation>(
				hadPassport ? IdentityResult.IdentityChangedToNew : IdentityResult.IdentityChangedFromNone);
		}
	}
}
