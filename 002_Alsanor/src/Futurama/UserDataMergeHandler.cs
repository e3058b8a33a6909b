/*
 * Reconciles the device's copy of the user-data JSON with the server's copy when they conflict.
 * HandleMerge deserializes both blobs and passes them to MergeDictionaries, which builds a
 * brand-new object one key at a time. Each key has its own rule: element-wise maximum for score
 * and star grids, the longer list for attempts, a union for markers and gallery characters,
 * logical OR for flags, and whole-object picks for progress, collections and ship data. Only the
 * keys written in MergeDictionaries reach the result, which is serialized and wrapped with version
 * 10.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Services.Core.Data;

namespace Alsanor.Futurama
{
    public class UserDataMergeHandler : IMergeHandler
    {
        public ISbsData HandleMerge(ISbsData myData, ISbsData serverData)
        {
            var oldData = JSON.Deserialize(myData.Data);
            var newData = JSON.Deserialize(serverData.Data);
            var data = MergeDictionaries(oldData, newData);
            // The literal 10 equals UserDataService.FORMAT_VERSION, so the merged blob is labelled
            // with the current format.
            return new SbsRichData(JSON.Serialize(data), 10);
        }

        /// <summary>
        /// Starts from an empty object rather than either input. Any key not added below is dropped
        /// from the merged data, even if both sides have it.
        /// </summary>
        public JSONNode MergeDictionaries(JSONNode localDict, JSONNode serverDict)
        {
            JSONNode jsonNode = JSON.Factory.CreateObjectAsNode();
            jsonNode.Add("levelScores", MergeLevelScores(localDict, serverDict));
            jsonNode.Add("levelAttemptsHistory", MergeTriesAmount(localDict, serverDict));
            jsonNode.Add("companionChargeMultiplier", MergeCompanionChargeMultiplier(localDict, serverDict));
            jsonNode.Add("levelProgress", MaxMergeLevelProgress(localDict, serverDict));
            // OR means a flag set on either side stays set after the merge.
            jsonNode.Add("hardModeActive", localDict.GetBoolean("hardModeActive", false) || serverDict.GetBoolean("hardModeActive", false));
            jsonNode.Add("levelStars", MergeLevelStars(localDict, serverDict));
            jsonNode.Add("progressMarkers", MergeProgressMarkers(localDict, serverDict));
            jsonNode.Add("collections", MergeCollectionsData(localDict, serverDict));
            jsonNode.Add("ship", MergeShipData(localDict, serverDict));
            jsonNode.Add("recievedFacebookLoginReward", localDict.GetBoolean("recievedFacebookLoginReward", false) || serverDict.GetBoolean("recievedFacebookLoginReward", false));
            jsonNode.Add("artGalleryCharacters", MergeUnlockedCharacters(localDict.GetCollection("artGalleryCharacters"), serverDict.GetCollection("artGalleryCharacters")));
            return jsonNode;
        }

        private float MergeCompanionChargeMultiplier(JSONNode localDict, JSONNode serverDict)
        {
            // The server value is taken as is; the local value is not consulted.
            return serverDict.GetFloat("companionChargeMultiplier");
        }

        /// <summary>
        /// Chooses one side's whole progress instead of merging per level, using Progress's own
        /// comparison operator. When local is not greater, including a tie, the server's progress
        /// wins.
        /// </summary>
        private Dictionary<string, int> MaxMergeLevelProgress(JSONNode localDict, JSONNode serverDict)
        {
            var localProgressDict = new Progress();
            localProgressDict.Update(localDict.GetNode("levelProgress"));

            var serverProgressDict = new Progress();
            serverProgressDict.Update(serverDict.GetNode("levelProgress"));

            return (localProgressDict > serverProgressDict ? localProgressDict : serverProgressDict).Serialize();
        }

        /// <summary>
        /// Keeps whichever attempts list has more entries, not a per-level merge. For example, a
        /// local list of 5 beats a server list of 3. On equal counts the server list wins, a
        /// missing side yields to the other, and if both are missing the result is an empty list.
        /// </summary>
        private object MergeTriesAmount(JSONNode localDict, JSONNode serverDict)
        {
            var localData = localDict.GetCollection("levelAttemptsHistory");
            var serverData = serverDict.GetCollection("levelAttemptsHistory");

            var data = serverData;
            if (serverData == null || (localData != null && localData.Count > serverData.Count))
            {
                data = localData;
            }

            var result = new List<int>();

            if (data != null)
                foreach (var tryCount in data)
                {
                    result.Add(tryCount.AsInt());
                }

            return result;
        }

        private List<List<int>> MergeLevelScores(JSONNode localDict, JSONNode serverDict)
        {
            var serverCollection = serverDict.GetCollection("levelScores");
            var localCollection = localDict.GetCollection("levelScores");
            var results = MergeWorldCollections(localCollection, serverCollection);
            return results;
        }

        private List<List<int>> MergeLevelStars(JSONNode localDict, JSONNode serverDict)
        {
            var serverCollection = serverDict.GetCollection("levelStars");
            var localCollection = localDict.GetCollection("levelStars");
            var results = MergeWorldCollections(localCollection, serverCollection);
            return results;
        }

        /// <summary>
        /// Merges per-world rows of per-level integers. When both sides exist, it walks to the
        /// longer length and treats a missing row on either side as an empty array. When only one
        /// side exists, each row still goes through MergeListOfNodes against an empty array, so it
        /// is just converted to ints.
        /// </summary>
        private List<List<int>> MergeWorldCollections(IList<JSONNode> localCollection, IList<JSONNode> serverCollection)
        {
            List<List<int>> results = new List<List<int>>();

            if (serverCollection != null && localCollection != null)
            {
                for (int i = 0; i < localCollection.Count || i < serverCollection.Count; i++)
                {
                    List<int> single;
                    if (i >= localCollection.Count)
                    {
                        single = MergeListOfNodes(JSON.Factory.CreateArray(), serverCollection[i].AsCollection());
                    }
                    else if (i >= serverCollection.Count)
                    {
                        single = MergeListOfNodes(localCollection[i].AsCollection(), JSON.Factory.CreateArray());
                    }
                    else
                    {
                        single = MergeListOfNodes(localCollection[i].AsCollection(), serverCollection[i].AsCollection());
                    }
                    results.Add(single);
                }
            }
            else
            {
                var collection = serverCollection ?? localCollection;
                if (collection != null)
                {
                    for (int i = 0; i < collection.Count; i++)
                    {
                        var single = MergeListOfNodes(collection[i].AsCollection(), JSON.Factory.CreateArray());
                        results.Add(single);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Takes the element-wise maximum over the longer of the two lists. For example, local
        /// [3,7] and server [5] give [5,7].
        /// </summary>
        private List<int> MergeListOfNodes(IList<JSONNode> localCollection, IList<JSONNode> serverCollection)
        {
            var results = new List<int>();
            for (int i = 0; i < localCollection.Count || i < serverCollection.Count; i++)
            {
                int score;
                if (i >= localCollection.Count)
                {
                    score = serverCollection[i].AsInt();
                }
                else if (i >= serverCollection.Count)
                {
                    score = localCollection[i].AsInt();
                }
                else
                {
                    score = Math.Max(serverCollection[i].AsInt(), localCollection[i].AsInt());
                }

                results.Add(score);
            }

            return results;
        }

        /// <summary>
        /// Builds a union keyed by marker index. Local rewards are copied in order, including any
        /// repeats within the local list, and server rewards are appended only if that string is
        /// not already present. int.Parse throws if a key is not an integer.
        /// </summary>
        private Dictionary<int, List<string>> MergeProgressMarkers(JSONNode localDict, JSONNode serverDict)
        {
            var results = new Dictionary<int, List<string>>();

            if (localDict.HasKey("progressMarkers"))
            {
                var localMarkers = localDict.GetDictionary("progressMarkers");
                foreach (KeyValuePair<string, JSONNode> marker in localMarkers)
                {
                    var index = int.Parse(marker.Key);
                    if (!results.ContainsKey(index))
                        results.Add(index, new List<string>());
                    foreach (var reward in marker.Value.AsCollection())
                        results[index].Add(reward.ToString());
                }
            }

            if (serverDict.HasKey("progressMarkers"))
            {
                var serverMarkers = serverDict.GetDictionary("progressMarkers");
                foreach (KeyValuePair<string, JSONNode> marker in serverMarkers)
                {
                    var index = int.Parse(marker.Key);
                    if (!results.ContainsKey(index))
                        results.Add(index, new List<string>());
                    foreach (var reward in marker.Value.AsCollection())
                        if (!results[index].Contains(reward.ToString()))
                            results[index].Add(reward.ToString());
                }
            }

            return results;
        }

        /// <summary>
        /// Picks one side's collections object whole. If exactly one side is uninitialised, the
        /// other is taken. Otherwise the side with more permanent rewards wins, and after that the
        /// side with more unlocked cards; a tie goes to local.
        /// </summary>
        private JSONNode MergeCollectionsData(JSONNode localDict, JSONNode serverDict)
        {
            var localData = new User.CollectionsData();
            localData.Update(localDict.GetDictionary("collections"));
            var serverData = new User.CollectionsData();
            serverData.Update(serverDict.GetDictionary("collections"));

            User.CollectionsData singleInitialisedCollection = GetSingleInitialisedCollection(serverData, localData);
            if(singleInitialisedCollection == null)
                singleInitialisedCollection = GetCollectionWithMorePermanentRewards(serverData, localData);
            if (singleInitialisedCollection == null)
                singleInitialisedCollection = serverData.unlockedCards.Count > localData.unlockedCards.Count ? serverData : localData;


            // The period fields come from whichever side's period started later, with ties going
            // to local. Both fields are copied together so the round count stays paired with its
            // period. This overwrites fields on the chosen object, which was built fresh in this
            // method.
            if (serverData.periodStart > localData.periodStart)
            {
                singleInitialisedCollection.periodStart = serverData.periodStart;
                singleInitialisedCollection.roundsPlayedInPeriod = serverData.roundsPlayedInPeriod;
            }
            else
            {
                singleInitialisedCollection.periodStart = localData.periodStart;
                singleInitialisedCollection.roundsPlayedInPeriod = localData.roundsPlayedInPeriod;
            }

            return singleInitialisedCollection.Export();
        }

        private JSONNode MergeShipData(JSONNode localDict, JSONNode serverDict)
        {
            var localData = new User.ShipData();
            localData.Update(localDict.GetDictionary("ship"));
            var serverData = new User.ShipData();
            serverData.Update(serverDict.GetDictionary("ship"));

            var results = new User.ShipData();
            // A skin value of 0 on the device counts as unset, so the server's skin is used
            // instead.
            results.currentShipSkin = (localData.currentShipSkin == 0) ? serverData.currentShipSkin : localData.currentShipSkin;
            // The larger unlocked-skins list is kept whole; on equal counts the local list is
            // kept.
            results.unlockedShipSkins = (localData.unlockedShipSkins.Count < serverData.unlockedShipSkins.Count) ? serverData.unlockedShipSkins : localData.unlockedShipSkins;

            return results.Export();
        }
        
        /// <summary>
        /// Produces an order-preserving union with local entries first. Server names are added only
        /// if not already present, and either array may be null.
        /// </summary>
        private List<string> MergeUnlockedCharacters(JSONArray localCharacters, JSONArray serverCharacters)
        {
            var results = new List<string>();

            if (localCharacters != null)
                foreach (JSONNode character in localCharacters)
                    results.Add(character.AsString());

            if (serverCharacters != null)
                foreach (JSONNode character in serverCharacters)
                    if (!results.Contains(character.AsString()))
                        results.Add(character.AsString());

            return results;
        }

        /// <summary>
        /// Returns null when both sides are initialised, so the caller moves on to the next
        /// tie-breaker. If both are uninitialised, localData is returned because the server is
        /// checked first.
        /// </summary>
        User.CollectionsData GetSingleInitialisedCollection(User.CollectionsData serverData, User.CollectionsData localData)
        {
            if (IsUninitialised(serverData))
                return localData;
            else
                return IsUninitialised(localData) ? serverData : null;
        }

        /// <summary>
        /// Counts as uninitialised only when the period was never set and both card lists are
        /// empty.
        /// </summary>
        bool IsUninitialised(User.CollectionsData collectionData)
        {
            return collectionData.periodStart == DateTime.MinValue &&
                collectionData.cardsToClaim.Count == 0 &&
                collectionData.unlockedCards.Count == 0;
        }

        /// <summary>
        /// Scores each side as extra lives plus extra card plus 1 for the bar extension. For
        /// example, server 2+0+1=3 against local 1+1+0=2 returns server. A tie returns null so the
        /// caller compares unlocked cards instead.
        /// </summary>
        User.CollectionsData GetCollectionWithMorePermanentRewards(User.CollectionsData serverData, User.CollectionsData localData)
        {
            int serverExtraContent = serverData.rewardExtraLives + serverData.rewardExtraCard + (serverData.hasRewardBarExtension ? 1 : 0);
            int localExtraContent = localData.rewardExtraLives + localData.rewardExtraCard + (localData.hasRewardBarExtension ? 1 : 0);

            if (serverExtraContent > localExtraContent)
                return serverData;
            else if (localExtraContent > serverExtraContent)
                return localData;
            else
                return null;
        }
    }
}
