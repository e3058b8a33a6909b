/*
 * Applies one queued server command, fetched by id from commandBucketService, to the user. It
 * covers currency, lives, the charge multiplier, a level unlock, unlimited lives, a progress
 * reset, boosters or a collection card. Each case casts the command to its data type and reads its
 * argument. After the switch the user is saved and the command is marked processed whatever its
 * type, including types with no case and commands whose unlock or card was rejected and logged.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    public class ProcessSbsCommand : Command
    {
        [Inject] public string id { get; set; }
        [Inject] public ICommandBucketService commandBucketService { get; set; }
        [Inject] public IUser user { get; set; }
        [Inject] public SaveUserSignal saveUser { get; set; }
        [Inject] public SetWorldAndLoadAsyncSignal setWorldAndLoadAsync { get; set; }
        [Inject] public ILevelDataProvider levelDataProvider { get; set; }
		[Inject] public ISettings settings { get; set;}
		[Inject] public BeginUnlimitedLivesSignal beginUnlimitedLives {get;set;}
		[Inject] public ITwitcherUserFeed twitcherUserFeed {get; set;}
		[Inject] public InitFirstSessionSignal initFirstSession { get; set; }
        [Inject] public ICollections collections { get; set; }
        [Inject] public IWorldConfig worldConfig { get; set; }
        public override void Execute()
        {
            SbsCommandData sbsCommand = commandBucketService.GetCommandById(id);
            switch (sbsCommand.type)
            {
                case SbsCommandDataType.AddCurrency:
                    user.currency += (sbsCommand as SbsCommandIntData.AddCurrencyData).argument;
                    break;
                case SbsCommandDataType.SetCurrency:
                    user.currency = (sbsCommand as SbsCommandIntData.SetCurrencyData).argument;
                    break;
				case SbsCommandDataType.AddLives:
					user.lives += (sbsCommand as SbsCommandIntData.AddLivesData).argument;
					break;
				case SbsCommandDataType.SetLives:
					user.lives = (sbsCommand as SbsCommandIntData.SetLivesData).argument;
					break;
				case SbsCommandDataType.SetCompanionChargeMultiplier:
					user.companionChargeMultiplier = (sbsCommand as SbsCommandFloatData.SetCompanionChargeMultiplierData).argument;
					break;
				case SbsCommandDataType.UnlockLevel:
					int globalLevelIndex = (sbsCommand as SbsCommandIntData.UnlockLevelData).argument;
                    // Only indices above 0 are unlocked; 0 or less is logged as a failure.
                    if (globalLevelIndex > 0)
                    {
                        UnlockLevel(globalLevelIndex);
                    }
                    else
                    {
                        Log.Error("PROCESS SBS COMMAND : FAILED TO PROCESS COMMAND " + sbsCommand);
                    }
                    break;
				case SbsCommandDataType.AddUnlimitedLives:
					// The argument is in hours and becomes whole seconds: 1.5 gives 5400, and the
					// int cast drops any fraction of a second.
					var seconds = (int)((sbsCommand as SbsCommandFloatData.AddUnlimitedLivesData).argument * 3600);
					beginUnlimitedLives.Dispatch(seconds);
					break;
				case SbsCommandDataType.ResetPlayerProgress:
					user.ResetProgressData();
					twitcherUserFeed.Reset();
					initFirstSession.Dispatch();
					break;
				case SbsCommandDataType.AddBoosters:
					var boosterCommand = sbsCommand as SbsCommandIntData.AddBoostersData;
					var boostData = user.GetBoostData(boosterCommand.boostType);
					boostData.amount += boosterCommand.argument;
					break;
                case SbsCommandDataType.AddCard:
                    SbsCommandStringData.AddCardData addCardCommand = sbsCommand as SbsCommandStringData.AddCardData;
                    // Unknown card ids are logged instead of being queued in cardsToClaim.
                    if(collections.IsValidCardId(addCardCommand.argument))
                    {
                        user.collectionsData.cardsToClaim.Add(addCardCommand.argument);
                    }
                    else
                    {
                        Log.ErrorFormat("PROCESS SBS COMMAND : FAILED TO PROCESS ADD CARD COMMAND -> UNKOWN CARD ID = {0}", addCardCommand.argument);
                    }
                    break;
			}

            const bool useSyncCooldown = false;
            saveUser.Dispatch(useSyncCooldown);
            commandBucketService.MarkAsProcessed(sbsCommand.id, true);
        }

        /// <summary>
        /// Unlocks up to a global level index. Every earlier level without stars gets score 0 and
        /// one star, and levels that already have stars are kept. The target then gets a fixed
        /// score and one star and becomes levelProgress. Hard mode is enabled when its hardMode is
        /// above 0, and its world is loaded on the meta map.
        /// </summary>
        private void UnlockLevel(int globalLevelIndex)
        {
            Progress progressToUnlock = new Progress(globalLevelIndex);
			// The unlock is allowed when the target lies before
			// settings.releaseDates.endOfContent, or when that end-of-content world is at or
			// beyond the count of active worlds.
			if(progressToUnlock < settings.releaseDates.endOfContent || settings.releaseDates.endOfContent.world >= worldConfig.amountActiveWorlds)
			{
				// Walks worlds 0 through the target world. Earlier worlds use all their levels and
				// the target world only the levels before the target, so world 2 level 3 fills all
				// of worlds 0 and 1 plus levels 0 to 2 of world 2.
				for (int world = progressToUnlock.world + 1, w = 0; w < world; w++)
				{
					int levelCount = w >= progressToUnlock.world ? progressToUnlock.level : ProgressHelper.LevelCountForWorld(w);
					for (int l = 0; l < levelCount; l++)
					{
						if (user.GetStars(w, l) == 0)
						{
							user.SetScore(w, l, 0);
							user.SetStars(w, l, 1);
						}
					}
				}

				user.SetScore(progressToUnlock.world, progressToUnlock.level, 9001);
				user.SetStars(progressToUnlock.world, progressToUnlock.level, 1);
				user.levelProgress = progressToUnlock;
				if (user.levelProgress.hardMode > 0)
				{
					user.hardModeActive = true;
				}
				setWorldAndLoadAsync.Dispatch(progressToUnlock.world, SetWorldAndLoadAsync.Context.MetaMap);
			}
			else
			{
				Log.Error("PROCESS SBS COMMAND : LEVEL NOT YET RELEASED " + globalLevelIndex);
			}
        }
    }
}
