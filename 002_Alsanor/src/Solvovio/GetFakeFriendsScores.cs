/*
 * Generates leaderboard entries for simulated friends on the current level. It gets their map
 * progress through GetFakeFriendsProgressSignal and draws a score for each from a stream
 * positioned by level. Only friends whose progress is past the current level are added.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class GetFakeFriendsScores : Command
    {

        public GetFakeFriendsScores() { }

        [Inject]
        public List<HighscoreItemData> scores { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public GetFakeFriendsProgressSignal getFakeFriendsProgress { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }
        [Inject]
        public IUser user { get; set; }

        public override void Execute()
        {
            var friendsData = new List<FriendProgressData>();
            getFakeFriendsProgress.Dispatch(friendsData);

            WhichmannHillRandom rand = new WhichmannHillRandom();
            rand.SetSeed(FakeFriendsConstant.RANDOM_SEED_SCORES);
            // Jumping by the level index times the skip gives each level its own fixed scores for
            // the same friend order.
            rand.JumpAhead(FakeFriendsConstant.RANDOM_SKIP_SCORES * levelDataProvider.currentLevelProgress.ToInt());
            ILevel level = levelDataProvider.currentLevel;
            Log.AssertFatal(level.starThresholds.Count > 2, "FAKE FRIENDS SCORES REQUIRES THREE ENTRIES FOR STARS LEVEL = " + levelDataProvider.currentLevel.name);

            // Example: thresholds 1000, 2500 and 4000 give a minimum of 1000 + 2*1500/3 = 2000 and
            // a maximum of (int)(4000 * 1.07f) = 4280.
            var minScore = level.starThresholds[0] + 2 * (level.starThresholds[1] - level.starThresholds[0]) / 3;
            var maxScore = (int)(level.starThresholds[2] * 1.07f);
            Log.Debug(string.Format("FAKE FRIENDS SCORES RANGE: {0}-{1}", minScore, maxScore));
            foreach (var data in friendsData)
            {
                // A score is drawn for every friend, including those skipped below, so later
                // friends' scores do not depend on who is skipped. Dividing and then multiplying
                // by 10 rounds down, so 2347 becomes 2340.
                var value = rand.GetRandomRange(minScore, maxScore + 1) / 10 * 10;

                // Adding score for specific friend if necessary
                if (data.id == FakeFriendsConstant.NUMBER_NINE_MAN_ID)
                {
                    // This friend's score therefore always ends in 9.
                    value += 9;
                }

                var levelProgress = data.levelProgress;
                // The user's hard-mode flag is copied in first, so the comparison is made with the
                // user's hard-mode setting.
                levelProgress.hardMode = user.levelProgress.hardMode;
                if (levelProgress > levelDataProvider.currentLevelProgress)
                {
                    var localizationKey = localizationService.GetText(FakeFriendsConstant.GetCharacterNameLocalizationKey(data.id));
                    var newItem = new HighscoreItemData
                    {
                        index = -1,
                        name = localizationKey,
                        score = value,
                        spriteId = data.id,
                        facebookId = string.Empty,
                        sendType = HighscoreItemData.FacebookSendType.None,
                        sendAvailable = false
                    };

                    scores.Add(newItem);
                }
            }
        }
    }
}
