/*
 * Fills the injected list with one bucket per world and places each friend into the bucket of the
 * world they have reached. Facebook friends who play the game go in first, then the simulated
 * friends produced by GetFakeFriendsProgressSignal. Friends whose world index falls outside the
 * world count are skipped, and only skipped fake friends are logged.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using Alsanor.Utils;
using System;
namespace Alsanor.Solvovio
{
    public class GetAllFriendProgressData : Command
    {
        public GetAllFriendProgressData() { }

        [Inject]
        public List<List<FriendProgressData>> friendsData { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public GetFakeFriendsProgressSignal getFakeFriendsProgress { get; set; }

        [Inject]
        public IFacebookService facebookService { get; set; }

        public override void Execute()
        {
            AddFriendsData();
        }

        private void AddFriendsData()
        {
            int worldAmount = levelDataProvider.worlds.Count;
            // Buckets are appended, so a bucket's index equals its world index only when the
            // injected list starts empty.
            for (int i = 0; i < worldAmount; i++)
            {
                friendsData.Add(new List<FriendProgressData>());
            }

            AddFacebookFriendsData(friendsData);

            //Add fake friends
            var data = new List<FriendProgressData>();
            // The loop below reads data right after the dispatch, so it depends on the signal's
            // handler filling the list before Dispatch returns.
            getFakeFriendsProgress.Dispatch(data);
            foreach(var individualData in data)
            {
                int worldIndex = individualData.levelProgress.world;
                if (worldIndex >= 0 && worldIndex < worldAmount){
                    friendsData[worldIndex].Add(individualData);
                }
                else
                {
                    Log.Warning(string.Format("META MAP : COULD NOT ADD FAKE FRIEND FOR WORLD = {0}, LEVEL = {1}", worldIndex, individualData.levelProgress.level));
                }
            }
        }

        private void AddFacebookFriendsData(List<List<FriendProgressData>> friendsData)
        {

            // No Facebook entries are added while logged out or when the friend list is null or
            // empty, but fake friends are still added afterwards.
            if (facebookService.state == FacebookState.LoggedOut)
            {
                return;
            }

            var userList = facebookService.usersPlayingGame;

            if (userList == null || userList.Count == 0)
            {
                return;
            }

            for (int i = 0; i < userList.Count; i++)
            {
                var user = userList[i];

                // Facebook friends are bucketed by highestWorldIndex, while fake friends are
                // bucketed by levelProgress.world.
                var worldIndex = user.highestWorldIndex;
                if (worldIndex >= 0 && worldIndex < levelDataProvider.worlds.Count)
                {
                    FriendProgressData data = new FriendProgressData()
                    {
                        id = user.facebookId,
                        levelProgress = user.levelProgress,
                        isLocalPlayer = user.isLocalPlayer,
                        pictureSpriteId = "fb" + user.facebookId
                    };

                    friendsData[worldIndex].Add(data);
                }
            }
        }
    }
}
