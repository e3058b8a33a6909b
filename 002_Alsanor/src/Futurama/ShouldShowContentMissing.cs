/*
 * Chooses which content-missing prompt applies to a global level index and writes it into the
 * injected ReturnValue, which the dispatcher reads after the call. None is stored first, so every
 * early exit reports None unless a branch overrides it. A world past the configuration returns
 * None, and an inactive world asks for an app update. Otherwise GetContentMissing is consulted.
 * Missing required content yields Offline or RequiredContentMissing depending on reachability.
 * When not restricted to required content, an early-download prompt may be offered.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class ShouldShowContentMissing : Command
	{
		public enum ContentMissingPrompt
		{
			EarlyDownload,
			EarlyMobileDataDownload,
			RequiredContentMissing,
			Downloading,
			AppUpdateRequired,
			Offline,
			None,
		}

		[Inject]
		public IAssetService assetService { get; set; }
		
		[Inject]
		public IWorldConfig worldConfig { get; set; }
		
		[Inject]
		public int requiredGlobalLevelIndex { get; set; }
		
		[Inject]
		public bool onlyCheckRequiredContent { get; set; }
		
		[Inject]
		public GetContentMissingSignal getContentMissing { get; set; }
		
		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }
		
		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public ICDNConfig cdnConfig { get; set; }
		
		[Inject]
		public ReturnValue<ContentMissingPrompt> returnValue { get; set; }

		public override void Execute()
		{
			returnValue.value = ContentMissingPrompt.None;

			// The global index is split back into world and level, and only the world is used
			// here.
			Progress requiredLevelStart=new Progress(requiredGlobalLevelIndex);
			int requiredNormalWorldLevel = requiredLevelStart.world;

			if (worldConfig.worlds.Count <= requiredNormalWorldLevel)
			{
				return;
			}
			
			if(!worldConfig.worlds[requiredNormalWorldLevel].isActive)
			{
				returnValue.value = ContentMissingPrompt.AppUpdateRequired;
				return;
			}
	
			var missingContentReturn = new ReturnValue<GetContentMissing.State>();
			getContentMissing.Dispatch(requiredGlobalLevelIndex, missingContentReturn);
			
			if(missingContentReturn.value != GetContentMissing.State.None)
			{
				// Reachability is read once and used by both the required and the early-download
				// branches.
				var internetReachability = UnityEngine.Application.internetReachability;
			
				if(missingContentReturn.value == GetContentMissing.State.RequiredContentMissing)
				{
					if(internetReachability == UnityEngine.NetworkReachability.NotReachable)
					{
						returnValue.value = ContentMissingPrompt.Offline;
					}
					else
					{
						returnValue.value = ContentMissingPrompt.RequiredContentMissing;
					}
				}
				else if(!onlyCheckRequiredContent)
				{
					// An early download is offered when the current global level equals the
					// configured trigger level. It is also offered when the current local level
					// has reached the threshold and the next world's required content is missing.
					// Short-circuiting means the next-world check runs only when the first test
					// fails and the threshold is met.
					bool showEarlyDownload = 
						levelDataProvider.currentLevelProgress.ToInt() == cdnConfig.showEarlyDownloadAtGlobalLevel  ||
						(levelDataProvider.currentLevelIndex >= cdnConfig.showNextWorldMissingFromLocalLevel && IsNextWorldMissing());

					if(showEarlyDownload)
					{
						if(internetReachability == UnityEngine.NetworkReachability.NotReachable)
						{
							returnValue.value = ContentMissingPrompt.Offline;
						}
						else
						{
							returnValue.value = ContentMissingPrompt.EarlyDownload;
						}
					}
				}
				
				Log.InfoFormat("CONTENT MISSING: {0}", returnValue.value.ToString() );
			}
		}

		private bool IsNextWorldMissing()
		{
			// Level 0 of the world after the current one.
			int nextWorldGlobalLevelIndex = new Progress { world = levelDataProvider.currentWorldIndex + 1, level = 0 }.ToInt();
			var nextWorldMissingReturn = new ReturnValue<GetContentMissing.State>();
			getContentMissing.Dispatch(nextWorldGlobalLevelIndex, nextWorldMissingReturn);
			return nextWorldMissingReturn.value == GetContentMissing.State.RequiredContentMissing;
		}
	}
}
