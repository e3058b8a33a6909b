/*
 * Version 8 migration that adds default values for wheel spin counters, unlimited boost maps,
 * jackpot reward indexes, Facebook login prompt tracking and a daily bucks section to the stored
 * user data.
 */
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Services.Core.Communication;
using Alsanor.Services.Core.Data;

namespace Alsanor.Futurama
{
    class UserDataMigration8 : BaseMigration
    {
        public UserDataMigration8()
        {
            version = 8;
        }

        public override void Migrate(ISbsData sbsData)
        {
            TryMigrateAndCatchWithLogging(sbsData, data =>
            {
                data.Add("numberOfAdWheelSpins", 0);
                data.Add("numberOfDiamondWheelSpins", 0);
                // Both boost maps start empty, keyed by BoostType.
                data.Add("unlimitedBoostEnd", new System.Collections.Generic.Dictionary<BoostType, int>());
                data.Add("unlimitedBoostPrevious", new System.Collections.Generic.Dictionary<BoostType, int>());
                data.Add("diamondJackpotRewardIndex", -1);
                data.Add("adSpinJackpotRewardIndex", -1);
                data.Add("showedFacbebookLoginAmount", 0);
                data.Add("askToFacebookLoginAfterLevel", 0);
                data.Add("recievedFacebookLoginReward", false);

                // The daily bucks section is whatever a freshly constructed User.DailyBucks
                // exports, so its defaults come from that type.
                var dailyBucks = new User.DailyBucks();
                data.Add("dailyBucks", dailyBucks.Export());
            });
        }
    }
}
