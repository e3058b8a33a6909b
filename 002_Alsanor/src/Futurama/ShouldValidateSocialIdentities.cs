/*
 * Command that decides whether social identities should be validated and writes the answer into
 * the injected ReturnValue<bool>.
 */
using strange.extensions.command.impl;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class ShouldValidateSocialIdentities: Command
    {
        [Inject]
        public ReturnValue<bool> shouldValidate { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISbsCoreService coreService { get; set;}

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IFacebookService facebookService {get;set;}

        public override void Execute()
        {
            // True when the player's highest world and level compare greater than the configured
            // socialIdentityPrompt. The comparison is done by the > operator on Progress.
            var isAboveSocialLevel = 
                new Progress{world = user.highestWorldIndex, level = user.highestLevelIndex} 
                    > settings.socialIdentityPrompt;
            
            var facebookLoggedIn = facebookService.state == FacebookState.LoggedIn;

            // Either condition alone is enough, so a logged-in Facebook session makes the answer
            // true at any progress.
            shouldValidate.value = isAboveSocialLevel || facebookLoggedIn;
        }
    }

}
