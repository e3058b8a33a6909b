/*
 * Builds, once per program run, a fixed tree that sorts AudioId values into named categories, and
 * keeps a separate flat array of character-related ids. The tree is made of AudioGroup nodes, each
 * with a name and a children array, and AudioIdItem leaves that each wrap one AudioId. Groups can
 * hold other groups, leaves, or both. The static constructor fills root, so the first access to
 * any static member of AudioIdGroups builds the whole tree, and the characterSpecificIds
 * initializer has already run by then. Both fields are public and writable, so every reader shares
 * one tree and one array.
 */
namespace Alsanor.Futurama
{
    /// <summary>
    /// Static, so there are no instances: the tree and the array exist once, and every caller sees
    /// the same objects. Code that walks the tree reaches it only through root.
    /// </summary>
    public static class AudioIdGroups 
    {
        /// <summary>
        /// Top of the audio tree: a group named "General" with four children in this order:
        /// "In-Game", "UI", "Maps" and "Music". It is null only until the static constructor runs,
        /// and C# runs that before any code can read this field. Nothing here stops other code from
        /// assigning a new tree, which would change what every later reader gets. Changing a node's
        /// name or children array would likewise be seen by all readers.
        /// </summary>
        public static AudioGroup root;
        
        /// <summary>
        /// Nine ids in a plain array, kept outside the tree: none of them appears anywhere under
        /// root, so a walk of root never yields them, and anything that must cover these ids has to
        /// read this array as well. Order is as listed, from CharacterReadyToUse at index 0 to
        /// CharacterWon at index 8. The field is not readonly and arrays are mutable, so any caller
        /// can change both the reference and its elements.
        /// </summary>
        public static AudioId[] characterSpecificIds = new[]
        {
            AudioId.CharacterReadyToUse,
            AudioId.CharacterAction,
            AudioId.CharacterIndividualAction,
            AudioId.CharacterCelebration,
            AudioId.CharacterCascadeReward,
            AudioId.CharacterSelected,
            AudioId.CharacterOutOfMoves,
            AudioId.CharacterLevelStart,
            AudioId.CharacterWon
        };
        
        static AudioIdGroups()
        {
        #pragma warning disable
            // The tree is built in one nested object-initializer expression, so root is assigned
            // only after every node below it exists, and no reader can see a partly built tree
            // through root. Depth is at most three groups: root, a category such as "UI", and a
            // subcategory such as "Boosters". "Maps" and "Music" have leaves directly under them,
            // while "In-Game" and "UI" hold only subgroups. Children keep the order in which they
            // are written.
            root = new AudioGroup()
            {
                name = "General",
                children = new AudioNode[] {
                    new AudioGroup()
                    {
                        // This children array is typed AudioGroup[], unlike the AudioNode[] arrays
                        // elsewhere, so it may list only groups. Putting an AudioIdItem leaf
                        // directly under "In-Game" will not compile until the array is changed to
                        // AudioNode[]. Its four subgroups hold 4 leaves ("Core"), 14
                        // ("Supergems"), 24 ("Modifieres") and 5 ("Boss Battle").
                        name = "In-Game",
                        children = new AudioGroup[]
                        {
                            new AudioGroup()
                            {
                                // This array uses new [] without a type, so the compiler infers
                                // the element type from the entries; with only AudioIdItem entries
                                // it becomes AudioIdItem[]. Because the inferred type depends on
                                // every entry, mixing in an AudioGroup changes or breaks the
                                // inference. Writing new AudioNode[], as the sibling groups do,
                                // avoids depending on it. The group holds four leaves: Swap,
                                // Combo, Trickling and IllegalSwap.
                                name = "Core",
                                children = new []{
                                    new AudioIdItem(AudioId.Swap), 
                                    new AudioIdItem(AudioId.Combo), 
                                    new AudioIdItem(AudioId.Trickling), 
                                    new AudioIdItem(AudioId.IllegalSwap),
                                }
                            },
                            
                            new AudioGroup()
                            {
                                name = "Supergems",
                                children = new AudioNode[]{ 
                                    new AudioIdItem(AudioId.CreateBullet), 
                                    new AudioIdItem(AudioId.CreateBomb), 
                                    new AudioIdItem(AudioId.CreateRainbow),
                                    new AudioIdItem(AudioId.MergeSupergems), 
                                    new AudioIdItem(AudioId.Bullet), 
                                    new AudioIdItem(AudioId.Bomb), 
                                    new AudioIdItem(AudioId.Rainbow),
                                    new AudioIdItem(AudioId.Bulletstar), 
                                    new AudioIdItem(AudioId.Bulletbomb), 
                                    new AudioIdItem(AudioId.Doublebomb), 
                                    new AudioIdItem(AudioId.Rainbomb), 
                                    new AudioIdItem(AudioId.Rainbullet), 
                                    new AudioIdItem(AudioId.RainSpawning),
                                    new AudioIdItem(AudioId.DoubleRainbow),
                                },
                            },
                            
                            new AudioGroup()
                            {
                                name = "Modifieres",
                                children = new AudioNode[]{
                                    new AudioIdItem(AudioId.RemoveCage), 
                                    new AudioIdItem(AudioId.RemoveBackground), 
                                    new AudioIdItem(AudioId.RemoveLayered), 
                                    new AudioIdItem(AudioId.RemoveDirt),
                                    new AudioIdItem(AudioId.RemoveCreator), 
                                    new AudioIdItem(AudioId.RemoveViral), 
                                    new AudioIdItem(AudioId.HitViral), 
                                    new AudioIdItem(AudioId.RemoveGlasscover),
                                    new AudioIdItem(AudioId.HitGlasscover),
                                    new AudioIdItem(AudioId.ViralSpread),
                                    new AudioIdItem(AudioId.CollectDropping),
                                    new AudioIdItem(AudioId.WheelActivateColor),
                                    new AudioIdItem(AudioId.WheelComplete),
                                    new AudioIdItem(AudioId.MagnetDeactivated),
                                    new AudioIdItem(AudioId.TriggerWarpField),
                                    new AudioIdItem(AudioId.TriggerConveyorBelt),
                                    new AudioIdItem(AudioId.ChestLockRemoved),
                                    new AudioIdItem(AudioId.ChestLastLockRemoved),
                                    new AudioIdItem(AudioId.RemoveZombie),
                                    new AudioIdItem(AudioId.VendingMaschineCharge),
                                    new AudioIdItem(AudioId.VendingMaschineSpawn),
                                    new AudioIdItem(AudioId.VendingMaschineActivated),
                                    new AudioIdItem(AudioId.HitCamouflage),
                                    new AudioIdItem(AudioId.RemoveCamouflage)
                                },
                            },
                            
                            new AudioGroup()
                            {
                                name = "Boss Battle",
                                children = new AudioNode[]{
                                    new AudioIdItem(AudioId.BossBattleHit), 
                                    new AudioIdItem(AudioId.BossBattleFlight), 
                                    new AudioIdItem(AudioId.BossBattleColorComboCompleted), 
                                    new AudioIdItem(AudioId.BossBattleSwitchPlayer),
                                    new AudioIdItem(AudioId.BossHpRefill),
                                },
                            },
                        },
                    },
                    
                    new AudioGroup()
                    {
                        name = "UI",
                        children = new AudioNode[]{
                            new AudioGroup()
                            {
                                // Names repeat in this tree. This "General" matches the root's
                                // name, and the "UI" category has its own "In-Game" subgroup next
                                // to the top-level "In-Game" category. A name alone therefore does
                                // not identify a group; only the name together with its chain of
                                // parents does, such as General / UI / General. The "UI" category
                                // has ten subgroups, from "General" to "Collections", in the order
                                // written.
                                name = "General",
                                children = new AudioNode[]{
                                    new AudioIdItem(AudioId.NeutralButton),
                                    new AudioIdItem(AudioId.NegativeButton),
                                    new AudioIdItem(AudioId.PositiveButton),
                                    new AudioIdItem(AudioId.PopupAppearing),
                                    new AudioIdItem(AudioId.PopupDisappearing),
                                }
                            },
                            
                            new AudioGroup()
                            {
                                name = "Monetization",
                                children = new AudioNode[]{
                                    new AudioIdItem(AudioId.SpendCurrency),
                                    new AudioIdItem(AudioId.BuyCurrency),
                                }
                            },
                            
                            new AudioGroup()
                            {
                                name = "Narration",
                                children = new AudioNode[]{
                                    new AudioIdItem(AudioId.ModalNextBubble),
                                    new AudioIdItem(AudioId.ModalFinished),
                                }
                            },
                            
                            new AudioGroup()
                            {
                                name = "In-Game",
                                children = new AudioNode[]{
                                    new AudioIdItem(AudioId.ObjectiveBannerShow),
                                    new AudioIdItem(AudioId.ObjectiveBannerHide),
                                    new AudioIdItem(AudioId.TextTyping),
                                    new AudioIdItem(AudioId.PauseMenuShow),
                                    new AudioIdItem(AudioId.PauseMenuHide),
                                    new AudioIdItem(AudioId.ActivateCompanionMessage),
                                    new AudioIdItem(AudioId.CompanionButtonPress),
                                    new AudioIdItem(AudioId.CompanionCancelButtonPressed),
                                    new AudioIdItem(AudioId.TapBoardSelect),
                                    new AudioIdItem(AudioId.TapBoardDeselect),
                                    new AudioIdItem(AudioId.Match4Hint),
                                    new AudioIdItem(AudioId.ObjectiveFlyUpBegin),
                                    new AudioIdItem(AudioId.ObjectiveFlyUpEnd),
                                    new AudioIdItem(AudioId.ObjectiveComplete),
                                    new AudioIdItem(AudioId.ScoreStarReached),
                                }
                            },
                            
                            new AudioGroup()
                            {
                                name = "Boosters",
                                children = new AudioNode[]{
                                    new AudioIdItem(AudioId.BoostSelectPrechargeCompanion),
                                    new AudioIdItem(AudioId.BoostSelectSuperDroneBulletBombRainbow),
                                    new AudioIdItem(AudioId.BoostSelectColorSort),
                                    new AudioIdItem(AudioId.BoostStartGeneral),
                                    new AudioIdItem(AudioId.BoostTileClear),
                                    new AudioIdItem(AudioId.BoostTileClearSelected),
                                    new AudioIdItem(AudioId.BoostHailstorm),
                                    new AudioIdItem(AudioId.BoostHailstormLoop),
                                    new AudioIdItem(AudioId.BoostHailstormSelected),
                                    new AudioIdItem(AudioId.BoostHailstormStop),
                                    new AudioIdItem(AudioId.BoostHailstormMoving),
                                    new AudioIdItem(AudioId.BoostHailstormSucking),
                                    new AudioIdItem(AudioId.BoostSuperDroneDelivery),
                                    new AudioIdItem(AudioId.BoostSuperDroneDeliverySelected),
                                    new AudioIdItem(AudioId.BoostTubeAppearing),
                                    new AudioIdItem(AudioId.BoostShopShow),
                                    new AudioIdItem(AudioId.PreGameBoostBanner),
                                    new AudioIdItem(AudioId.PreGameBoostEffectCrappy),
                                    new AudioIdItem(AudioId.PreGameBoostEffectSlurm),
                                    new AudioIdItem(AudioId.PreGameBoostEffectCompulseez),
                                }
                            },
                            
                            new AudioGroup()
                            {
                                name = "Post-game",
                                children = new AudioNode[]{
                                    new AudioIdItem(AudioId.WonBannerShow),
                                    new AudioIdItem(AudioId.WonBannerHide),
                                    new AudioIdItem(AudioId.LastHurrah),
                                    new AudioIdItem(AudioId.LastHurrahSpawn),
                                    new AudioIdItem(AudioId.OutOfMoves),
                                    new AudioIdItem(AudioId.LevelWon),
                                    new AudioIdItem(AudioId.LevelLost),
                                    new AudioIdItem(AudioId.VictoryStar),
                                }
                            },
                            
                            new AudioGroup()
                            {
                                name = "World Map",
                                children = new AudioNode[]{
                                    new AudioIdItem(AudioId.SideBarOpen),
                                    new AudioIdItem(AudioId.SideBarClosed),
                                    new AudioIdItem(AudioId.SideBarTabSwitch),
                                    new AudioIdItem(AudioId.MetaMapWorldUnfold),
                                    new AudioIdItem(AudioId.WorldMapLevelNodePressed),
                                }
                            },
                            
                            new AudioGroup()
                            {
                                name = "Comics",
                                children = new AudioNode[]{
                                    new AudioIdItem(AudioId.SpeechBubbleAppear),
                                }
                            },
                            
                            new AudioGroup()
                            {
                                name = "Ad Wheel",
                                children = new AudioNode[]{
                                    new AudioIdItem(AudioId.AdWheelSpinning),
                                    new AudioIdItem(AudioId.AdWheelPrizeAppear),
                                    new AudioIdItem(AudioId.AdWheelPrizeFlyAway)
                                }
                            },
                            
                            new AudioGroup()
                            {
                                name = "Collections",
                                children = new AudioNode[]{
                                    new AudioIdItem(AudioId.CollectionsBuyCardPack),
                                    new AudioIdItem(AudioId.CollectionsClaimReward),
                                    new AudioIdItem(AudioId.CollectionsDetailView),
                                    new AudioIdItem(AudioId.CollectionsFillDailyCollectibleBar),
                                    new AudioIdItem(AudioId.CollectionsHideDailyCollectibleBar),
                                    new AudioIdItem(AudioId.CollectionsHitDailyCollectibleBarMilestone),
                                    new AudioIdItem(AudioId.CollectionsMaxOutDailyCollectibleBar),
                                    new AudioIdItem(AudioId.CollectionsMoveTurnedCardToCollection),
                                    new AudioIdItem(AudioId.CollectionsOpenPremiumCardPack),
                                    new AudioIdItem(AudioId.CollectionsOpenRegularCardPack),
                                    new AudioIdItem(AudioId.CollectionsSellCard),
                                    new AudioIdItem(AudioId.CollectionsShowDailyCollectibleBar),
                                    new AudioIdItem(AudioId.CollectionsSwipeThroughCards),
                                    new AudioIdItem(AudioId.CollectionsTradeInReward),
                                    new AudioIdItem(AudioId.CollectionsTurnCard),
                                    new AudioIdItem(AudioId.CollectionsTurnLegendaryCard),
                                }
                            },
                        },
                    },
  
                    new AudioGroup()
                    {
                        name = "Maps",
                        children = new AudioNode[]{
                            new AudioIdItem(AudioId.UnlockNode),
                            new AudioIdItem(AudioId.WorldMapBombShoot), 
                            new AudioIdItem(AudioId.WorldMapBombExplode), 
                            new AudioIdItem(AudioId.WorldMapDroneBlastOff)
                        },
                    },
                    
                    new AudioGroup
                    {
                        name = "Music",
                        children = new AudioNode[]{
                            new AudioIdItem(AudioId.WorldmapBackgroundMusic), 
                            new AudioIdItem(AudioId.GameBackgroundMusic), 
                            new AudioIdItem(AudioId.AdWheelBGMusic), 
                            new AudioIdItem(AudioId.BetterWheelBGMusic), 
                            new AudioIdItem(AudioId.AlternateBGMusic), 
                        }
                    },
                }
            };
        #pragma warning restore
        }
    }
}
