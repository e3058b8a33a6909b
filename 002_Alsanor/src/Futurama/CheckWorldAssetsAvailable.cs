/*
 * Answers through returnValue whether a world's map content is available. The answer is false for
 * an index at or beyond the configured world count, and true when the world names no map content
 * or the asset service reports it available.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class CheckWorldAssetsAvailable : Command
    {
        [Inject]
        public IAssetService assetService { get; set; }
        [Inject]
        public IWorldConfig worldConfig { get; set; }

  

        [Inject]
        public int worldIndex { get; set; }
        [Inject]
        public ReturnValue<bool> returnValue { get; set; }

        public override void Execute()
        {
            var previewAvailable = false;
            var world = default(World);
            if (worldIndex < worldConfig.worlds.Count)
            {
                world = worldConfig.worlds[worldIndex];
                previewAvailable = string.IsNullOrEmpty(world.worldMapContent) || assetService.IsResourceAvailable(world.worldMapContent);
            }

            returnValue.value = previewAvailable;
        }
    }
}
