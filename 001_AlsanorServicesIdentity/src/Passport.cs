/*
 * User record from one provider; PassBook files it under ProviderId.
 */
namespace Alsanor.Services.Identity {
    public class Passport {
        public string UserId;
        public string UserName;
        public string ProviderId;
    }
}
