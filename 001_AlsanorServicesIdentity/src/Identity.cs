/*
 * Authenticated identity record holding a token, the provider that produced it and its Passport.
 * None returns an instance whose fields are all null.
 */
namespace Alsanor.Services.Identity {
    public class Identity {
        public string AuthToken;
        public IIdentityProvider IdentityProvider;

        public Passport Passport;

        public Identity() { }

        public static Identity None() {
            return new Identity();
        }
    }
}
