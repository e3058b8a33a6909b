/*
 * Classifies content availability for a global level index. Missing world assets or a missing
 * level-start comic for that level count as required content missing, which outranks a CDN that is
 * merely out of sync. The world-asset probe reads its ReturnValue<bool> straight after dispatch,
 * so the bound command must fill it during the dispatch.
 */
using strange.extensions.command.impl;


namespace Alsanor.Futurama
{
	public class GetContentMissing : Command
	{
		public enum State
		{
			None,
			ContentMissing,
			RequiredContentMissing
		}

		[Inject] public IAssetService assetService { get; set; }
		[Inject] public ICDNContentService cdnContentService { get; set; }
		[Inject] public IWorldConfig worldConfig { get; set; }
		[Inject] public int requiredGlobalLevelIndex { get; set; }
		[Inject] public CheckWorldAssetAvailableSignal checkWorldAssetAviable { get; set; }
		[Inject] public ReturnValue<State> returnValue { get; set; }

		public override void Execute()
		{
			// Progress splits the global index into the world and level indices used below.
			Progress progress = new Progress(requiredGlobalLevelIndex);

			bool contentMissing = IsContentMissing(progress.world, progress.level);
			bool cdnOutOfSync = !cdnContentService.IsSynced();

			returnValue.value = contentMissing ? State.RequiredContentMissing : (cdnOutOfSync ? State.ContentMissing : State.None);
		}

		private bool IsContentMissing(int world, int level)
		{
			// A world past the configured list is not treated as missing, which also keeps the
			// worlds indexer below in range.
			if (world > worldConfig.worlds.Count - 1)
			{
				return false;
			}

			bool missingWorldAsset = IsWorldContentMissing(world);
			bool missingComicAsset = IsComicContentMissing(world, level);

			return missingWorldAsset || missingComicAsset;
		}

		private bool IsWorldContentMissing(int index)
		{
			ReturnValue<bool> aviable = new ReturnValue<bool>();
			checkWorldAssetAviable.Dispatch(index, aviable);
			return !aviable.value;
		}

		private bool IsComicContentMissing(int world, int level)
		{
			var comic = worldConfig.worlds[world].GetComic(level, Comic.DisplayTime.LevelStart);
			// A level without a level-start comic never counts as missing.
			return comic != null && !comic.ComicAssetsAvailable(assetService);
		}
	}
}
