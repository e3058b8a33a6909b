namespace Alsanor.Futurama
{
  /// <summary>
  /// Every cue has an explicit number and the numbers have gaps, so adding a member never shifts
  /// others. For example 31, 32, 40 and 52 to 54 are unused; give a new cue a free number.
  /// </summary>
  public enum AudioId
  {
    // Special audio sources
    Default = -2,
    /// <summary>
    /// Both special ids are negative, so default(AudioId) is 0, which is WorldmapBackgroundMusic,
    /// not None.
    /// </summary>
    None = -1,

    // General gameplay handled in services
    WorldmapBackgroundMusic = 0,
    GameBackgroundMusic = 1,
    Ambient = 2,
    Swap = 3,
    Combo = 4,

    // Red & Blue Gem Combinations Effects
    CreateBullet = 10,
    CreateBomb = 11,
    CreateRainbow = 12,

    // Red & Purple Gem Combinations Effects
    MergeSupergems = 13,

    // Super Gem Effects
    Bullet = 14,
    Bomb = 15,
    Rainbow = 16,

    // Red & Purple Gem Combinations Effects
    Bulletstar = 17,
    Bulletbomb = 18,
    Doublebomb = 19,
    Rainbomb = 20,
    Rainbullet = 21,
    DoubleRainbow = 22,

    // Gimmick Effects
    RemoveCage = 23,
    RemoveBackground = 24,
    RemoveLayered = 25,
    RemoveDirt = 26,
    RemoveCreator = 27,
    RemoveViral = 28,
    ViralSpread = 29,
    CollectDropping = 30,

    // Game state audio events
    LevelWon = 33,
    LevelLost = 34,

    // UI and audio swooshes
    NeutralButton = 35,
    PositiveButton = 36,
    NegativeButton = 37,
    PopupAppearing = 38,
    PopupDisappearing = 39,
    Trickling = 41,

    // Last Hurrah and Positive Result sounds
    VictoryStar = 42,
    LastHurrahSpawn = 43,
    LastHurrah = 44,

    // Boost Sfx
    BoostStartGeneral = 45,
    BoostTileClear = 46,
    BoostHailstorm = 47,
    BoostSuperDroneDelivery = 48,
    BoostTileClearSelected = 49,
    BoostHailstormSelected = 50,
    BoostSuperDroneDeliverySelected = 51,

    // Light sound effects
    IllegalSwap = 55,
    Match4Hint = 56,

    // Character reactions
    CharacterReadyToUse = 60,
    CharacterAction = 61,
    /// <summary>
    /// CharacterAction is 61 and this is 65, so 62 to 64 are unused.
    /// </summary>
    CharacterCelebration = 65,

    // Wheel of Fortune
    WheelActivateColor = 66,
    WheelComplete = 67,

    // Boost Slide Up
    BoostTubeAppearing = 68,

    // Boss Battle
    BossBattleHit = 80,
    BossBattleFlight = 81,
    BossBattleColorComboCompleted = 82,
    BossBattleSwitchPlayer = 83,

    // Buy & Spend
    BuyCurrency = 90,
    SpendCurrency = 91,

    // Character Tutorial Modal
    ModalNextBubble = 100,
    ModalFinished = 101,

    // Character Tutorial Modal
    BoostShopShow = 109,
    BoostSelectPrechargeCompanion = 110,
    BoostSelectSuperDroneBulletBombRainbow = 111,
    BoostSelectColorSort = 112,

    // Banner & Pause Menu
    ObjectiveBannerShow = 120,
    ObjectiveBannerHide = 121,
    PauseMenuShow = 122,
    PauseMenuHide = 123,

    // Won Banner
    WonBannerShow = 124,
    WonBannerHide = 125,

    /// <summary>
    /// Numbers 126 to 132 are unused between WonBannerHide and this cue.
    /// </summary>
    OutOfMoves = 133,

    // Sidebar
    SideBarOpen = 134,
    SideBarClosed = 135,

    // Meta Map
    MetaMapWorldUnfold = 136,
    WorldMapLevelNodePressed = 137,

    // Companion
    ActivateCompanionMessage = 138,
    CompanionButtonPress = 139,

    // Misc
    TapBoardSelect = 140,
    TapBoardDeselect = 141,
    ObjectiveFlyUpBegin = 142,
    ObjectiveFlyUpEnd = 143,
    ObjectiveComplete = 144,
    ScoreStarReached = 145,

    // Hailstorm boost and companion cancel
    BoostHailstormStop = 146,
    BoostHailstormMoving = 147,
    BoostHailstormSucking = 148,
    CompanionCancelButtonPressed = 149,

    // Pre game boost sfx
    PreGameBoostBanner = 150,
    PreGameBoostEffectCrappy = 151,
    PreGameBoostEffectSlurm = 152,
    PreGameBoostEffectCompulseez = 153,
    TextTyping = 154,
    RainSpawning = 155,
    SpeechBubbleAppear  = 156,
    CharacterCascadeReward = 157,

    // In Game Hailstorm
    BoostHailstormLoop = 158,

    CharacterSelected = 159,

    // Sidebar
    SideBarTabSwitch = 160,

    // Character Animations
    CharacterOutOfMoves = 161,
    CharacterLevelStart = 162,
    CharacterWon = 163,

    UnlockNode = 164,

    WorldMapBombShoot = 165,
    WorldMapBombExplode = 166,
    WorldMapDroneBlastOff = 167,

    // Add Wheel Spinning
    AdWheelSpinning = 170,
    AdWheelPrizeAppear = 171,
    AdWheelPrizeFlyAway = 172,

    // Character Animations (Ini/Outro)
    CharacterIndividualAction = 173,

    // gimmick particle bounce off
    MagnetDeactivated = 174,

    // Collections
    CollectionsBuyCardPack = 175,
    CollectionsOpenRegularCardPack = 176,
    CollectionsOpenPremiumCardPack = 177,
    CollectionsTradeInReward = 178,
    CollectionsClaimReward = 179,
    CollectionsFillDailyCollectibleBar = 180,
    CollectionsHitDailyCollectibleBarMilestone = 181,
    CollectionsMaxOutDailyCollectibleBar = 182,
    CollectionsShowDailyCollectibleBar = 183,
    CollectionsHideDailyCollectibleBar = 184,
    CollectionsTurnCard = 185,
    CollectionsTurnLegendaryCard = 186,
    CollectionsMoveTurnedCardToCollection = 187,
    CollectionsSellCard = 188,
    CollectionsDetailView = 189,
    CollectionsSwipeThroughCards = 190,

    // Special Tile Types
    TriggerWarpField = 191,
    TriggerConveyorBelt = 192,

    // Chest
    ChestLockRemoved = 193,
    ChestLastLockRemoved = 194,

    // Glasscover
    HitGlasscover = 195,
    RemoveGlasscover = 196,

    RemoveZombie = 197,

    //Hit Viral
    HitViral = 198,

    // Background music
    AdWheelBGMusic = 199,
    BetterWheelBGMusic = 200,

    BossHpRefill = 201,

    // Vending machine
    VendingMaschineCharge = 202,
    VendingMaschineActivated = 203,
    VendingMaschineSpawn = 204,

    AlternateBGMusic = 205,

    // Camouflage
    HitCamouflage = 206,
    /// <summary>
    /// The highest id is 207 and the lowest -2, so the range spans 210 values, though far fewer are
    /// named.
    /// </summary>
    RemoveCamouflage = 207,
  }
}
