/*
 * Fills the injected dictionary, which maps a resource path to a count, with the character prefabs
 * the level is about to need. These are the level character, the boss if there is one, and each
 * character in a level-start modal not yet marked for this user.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class GetPrefabsToPreload : Command
    {
        [Inject]
        public Dictionary<string, int> preloadPrefabs { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public IWorldConfig worldConfig { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ILevel level { get; set; }

        public override void Execute()
        {
            // Add, unlike the indexer, throws when the key is already present. This entry and the
            // boss entry must therefore not share a path, and the dictionary must not already hold
            // either path.
            preloadPrefabs.Add("Prefabs/Characters/" + level.characterId, 3);

            if (level.hasBoss)
            {
                var bossCharacter = levelDataProvider.currentLevel.bossBattle.bossCharacter.ToString();
                // The boss enum name is lowercased before UppercaseFirst is applied. Through the
                // ILevel binding in BindGameModels, levelDataProvider.currentLevel is the same
                // object as level.
                preloadPrefabs.Add("Prefabs/Characters/" + StringExtensions.UppercaseFirst(bossCharacter.ToLower()), 3);
            }

            var levelIndex = levelDataProvider.currentLevelIndex;
            var worldIndex = levelDataProvider.currentWorldIndex;
            var levelIntro = worldConfig.worlds[levelDataProvider.currentWorldIndex];
            var modal = levelIntro.GetModal(levelIndex, Modal.DisplayTime.LevelStart);
            // Modal characters are added only when a level-start modal exists for this level and
            // the user's progress markers have not set it for the current hard mode and world.
            if (modal != null
                && !user.progressMarkers.IsModalSet(
                    user.GetCurrentHardMode(), worldIndex, modal))
            {
                foreach (var step in modal.steps)
                {
                    var path = "Prefabs/Characters/" + StringExtensions.UppercaseFirst(CharacterPseudonymHelper.GetRealName(step.character));
                    // A path already present is incremented instead of added again. A modal with
                    // two steps for the level's own character raises that entry from 3 to 5, and a
                    // character not yet present gets 1 and then 2.
                    if (preloadPrefabs.ContainsKey(path))
                    {
                        preloadPrefabs[path]++;
                    }
                    else
                    {
                        preloadPrefabs.Add(path, 1);
                    }
                }
            }
        }
    }
}
