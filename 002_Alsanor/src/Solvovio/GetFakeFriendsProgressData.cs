/*
 * Replays a fixed-seed random walk to place the 15 simulated friends on the map, appending one
 * progress entry per friend to the injected list. The walk runs one step per level of the stored
 * fake-friend progress, capped 25 levels before the end of content. The same stored progress
 * therefore always yields the same positions. After the walk, each friend is raised to its minimum
 * level and converted to a world and level.
 */
using strange.extensions.command.impl;
using System;
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class GetFakeFriendsProgressData : Command
    {

        public GetFakeFriendsProgressData() { }

        [Inject]
        public List<FriendProgressData> progressData { get; set; }

        [Inject]
        public IFakeFriends fakeFriends { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        public override void Execute()
        {
            int userLevelAmountOverall = fakeFriends.worldLevelProgress.ToInt();

            //Cap at the end of the map
            Progress endOfContent = settings.releaseDates.endOfContent;
            int endOfContentInt = endOfContent.ToInt() - FakeFriendsConstant.MIN_DISTANCE_TO_END_OF_CONTENT;
            // Example: stored progress 300 with end of content 280 gives min(300, 255), so 255
            // steps.
            userLevelAmountOverall = System.Math.Min(userLevelAmountOverall, endOfContentInt);

            Alsanor.Utils.WhichmannHillRandom rand = new Alsanor.Utils.WhichmannHillRandom();
            rand.SetSeed(FakeFriendsConstant.RANDOM_SEED_META_MAP);

            List<int> progresses = new List<int>(FakeFriendsConstant.AMOUNT_FAKE_FRIENDS);

            for (int i = 0; i < FakeFriendsConstant.AMOUNT_FAKE_FRIENDS; ++i)
            {
                progresses.Add(1);
            }

            //Get all values
            int randomStepsAmount = FakeFriendsConstant.RANDOM_STEPS.Length;
            // With zero or negative steps the loop is skipped, and every friend stays at 1 before
            // the minimum-level floor.
            for (int j = 0; j < userLevelAmountOverall; j++)
            {
                int randomSkipCounter = 0;

                for (int i = 0; i < FakeFriendsConstant.AMOUNT_FAKE_FRIENDS; i++)
                {
                    if (j == 0)
                    {
                        // Step 0 picks a starting position, which may be negative.
                        progresses[i] = FakeFriendsConstant.STARTING_POSITIONS[rand.GetRandomRange(0, FakeFriendsConstant.STARTING_POSITIONS.Length)];
                        randomSkipCounter += 1;
                    }
                    else
                    {
                        //progress on world-level basis
                        progresses[i] += FakeFriendsConstant.RANDOM_STEPS[rand.GetRandomRange(0, randomStepsAmount)] + FakeFriendsConstant.RANDOM_STEPS[rand.GetRandomRange(0, randomStepsAmount)];
                        randomSkipCounter += 2;
                    }
                }
                // One draw is counted per GetRandomRange call: 15 on step 0 and 30 after that. The
                // jump pads each step to RANDOM_SKIP_META_MAP draws, so every step starts at a
                // fixed offset in the stream.
                rand.JumpAhead(FakeFriendsConstant.RANDOM_SKIP_META_MAP - randomSkipCounter);
            }

            //Convert data
            for (int i = 0, NO = progresses.Count; i < NO; ++i)
            {
                int levelCount = progresses[i];

                // Example: friend 3 at 4 after the walk is raised to MIN_LEVEL[3], which is 6.
                levelCount = Math.Max(levelCount, FakeFriendsConstant.MIN_LEVEL[i]);

                Progress levelStats = new Progress(levelCount);

                if (levelCount < 0)
                {
                    continue;
                }

                var imageId = FakeFriendsConstant.FAKE_FRIEND_IDS[i % FakeFriendsConstant.FAKE_FRIEND_IDS.Length];
                progressData.Add(new FriendProgressData()
                {
                    id = imageId,
                    pictureSpriteId = imageId,
                    levelProgress = new Progress()
                    {
                        world = levelStats.world,
                        level = levelStats.level
                    }
                });
            }
            return;
        }
    }
}
