/*
 * Kinds of conflict an association can report, read through IdentityConflict.ConflictType.
 */
namespace Alsanor.Services.Identity {
    public enum ConflictType {
        OldIdStateVsNewIdState,
        OldIdStateVsNewId,
        OldStateVsNewIdState
    }
}
