/*
 * Bundles the state handed between UI screens into one object per screen, each a nested class of
 * settable flags, callbacks and origin enums. The constructor creates every per-screen instance
 * once and the properties have private setters. Screens therefore share these instances and pass
 * information by changing their fields, not by replacing them. Several nested classes offer Reset,
 * which restores only some of their fields. Several map their origin enums to tracking strings,
 * returning an empty string for values without a mapping.
 */
namespace Alsanor.Futurama
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class UIState : IUIState
    {
        public class AdSpin
        {
            /// <summary>
            /// Plain counter; nothing in this class resets it.
            /// </summary>
            public int sessionSpinCount { get; set; }
        }

        public class AddLives
        {
            // Where the add lives screen was called from.
            public enum Referrer
            {
                WorldMap,
                StartOfRound
            }

            public System.Action callback { get; set; }

            public Referrer referrer { get; set; }

            public bool beginTutorial { get; set; }

            /// <summary>
            /// WorldMap gives "map" and StartOfRound gives "sor"; any other value gives an empty
            /// string.
            /// </summary>
            public static string ReferrerToTrackingString(Referrer referrer)
            {
                switch (referrer)
                {
                    case Referrer.WorldMap:
                        return "map";
                    case Referrer.StartOfRound:
                        return "sor";
                    default:
                        return string.Empty;
                }
            }
        }

        public class AppHud
        {
            public bool tutorialMode { get; set; }
        }

        public class BoostGift
        {
            public BoostConfig boostConfig { get; set; }
        }

        public class BoostInfo
        {
            public BoostType boostType { get; set; }

            public bool boostTutorial { get; set; }
        }

        public class BoostPurchase
        {
            public BoostType boostType { get; set; }

            public bool isTutorial { get; set; }

            /// <summary>
            /// No constructor sets this list, so it stays null until a caller assigns one.
            /// </summary>
            public List<BoostType> disabledBoosts { get; set; }

            public BoostConfig.Package package { get; set; }

            public System.Action onClose { get; set; }
        }

        public class BoostUnlocked
        {
            public System.Action onContinue { get; set; }
        }

        public class Collections
        {
            // Where the collections screen was called from.
            public enum Referral
            {
                None,
                Map,
                CardShop,
                Won,
                Lost,
                ShipSelector,
                ClaimCards,
                Collections
            }

            public enum CardClaimStatus
            {
                None,
                Opening,
                Claiming
            }

            /// <summary>
            /// Sentinel for desiredScrollPositionIndex meaning no entry to scroll to; new
            /// Collections instances start with it.
            /// </summary>
            public const int COLLECTION_OVERVIEW_SCROLL_INDEX_NONE = -1;

            /// <summary>
            /// Shared fallback tab for collections with no rewards or with a reward type that has
            /// no tab of its own.
            /// </summary>
            private const string MISC_REWARD_TAB_NAME = "Misc";

            public Collections()
            {
                // Created here so ClearCardClaimState can clear it without a null check.
                this.cardsToClaimNext = new List<string>();
                this.desiredScrollPositionIndex = COLLECTION_OVERVIEW_SCROLL_INDEX_NONE;
            }

            public Dictionary<string, List<CollectionViewData>> tabbedCollections { get; set; }

            public string activeTabName { get; set; }

            public string previousActiveTabName { get; set; }

            public bool animateProgress { get; set; }

            public string claimRewardCollectionId { get; set; }

            public string cardToShow { get; set; }

            public string purchasedCardPackId { get; set; }

            public Referral referralCollections { get; set; }

            public Referral referralClaimCard { get; set; }

            public Referral referralClaimRewards { get; set; }

            public float previousScrollPosition { get; set; }

            /// <summary>
            /// Entry index, or COLLECTION_OVERVIEW_SCROLL_INDEX_NONE; previousScrollPosition holds
            /// a float position instead.
            /// </summary>
            public int desiredScrollPositionIndex { get; set; }

            public string targetReward { get; set; }

            public List<string> cardsToClaimNext { get; set; }

            public CardClaimStatus cardClaimStatus { get; set; }

            /// <summary>
            /// Empties the queued card list and returns the claim status to None; other collection
            /// fields stay as they are.
            /// </summary>
            public void ClearCardClaimState()
            {
                this.cardsToClaimNext.Clear();
                this.cardClaimStatus = CardClaimStatus.None;
            }

            /// <summary>
            /// Won and Lost both give "eor_screen". None, ClaimCards and Collections fall to the
            /// default and give an empty string.
            /// </summary>
            public static string ReferralToTrackingString(Referral referral)
            {
                switch (referral)
                {
                    case Referral.Map:
                        return "Map";
                    case Referral.CardShop:
                        return "Shop";
                    case Referral.Won:
                        return "eor_screen";
                    case Referral.Lost:
                        return "eor_screen";
                    case Referral.ShipSelector:
                        return "Ships";
                    default:
                        return string.Empty;
                }
            }

            // Gets the name of the tab this collection will be put into.
            public static string GetTabNameForCollection(Alsanor.Futurama.Collection collection)
            {
                // Reward types are de-duplicated first, so a collection with three Card rewards
                // counts as one type and lands on the "Card" tab.
                var rewardTypes =
                    collection.rewards.Select(x => x.type).Distinct().ToList();
                // An empty reward list is logged and sent to Misc. Several types are logged too,
                // but the first distinct type still decides the tab.
                if (rewardTypes.Count == 0)
                {
                    Log.Error("Collection doesn't contain any rewards");
                    return MISC_REWARD_TAB_NAME;
                }
                else if (rewardTypes.Count > 1)
                {
                    Log.Error("Collection contains more than one reward type!");
                }

                return CollectionRewardTypeToTabName(rewardTypes[0]);
            }

            // Converts the collection reward type to an appropriate tab name for the collection.
            public static string CollectionRewardTypeToTabName(Alsanor.Futurama.Collection.Reward.Type type)
            {
                // Only these four reward types get a tab named after the enum value, for example
                // Boosts gives "Boosts"; every other type shares the Misc tab.
                switch (type)
                {
                    case Alsanor.Futurama.Collection.Reward.Type.Currency:
                    case Alsanor.Futurama.Collection.Reward.Type.Boosts:
                    case Alsanor.Futurama.Collection.Reward.Type.Card:
                    case Alsanor.Futurama.Collection.Reward.Type.UnlimitedLives:
                        return type.ToString();
                    default:
                        return MISC_REWARD_TAB_NAME;
                }
            }
        }

        public class Comic
        {
            public enum Source
            {
                None,
                Storybook,
                Game,
                Unknown
            }

            /// <summary>
            /// Starts with cleanup on and worldIndex at its default 0, whereas Reset sets
            /// worldIndex to -1.
            /// </summary>
            public Comic()
            {
                this.cleanup = true;
                this.closeAfterDisableStoryPopup = false;
            }

            /// <summary>
            /// Needs the full namespace, because inside UIState the name Comic refers to this
            /// nested class.
            /// </summary>
            public Alsanor.Futurama.Comic comicData { get; set; }

            public System.Action callback { get; set; }

            public bool cleanup { get; set; }

            public bool closeAfterDisableStoryPopup { get; set; }

            public Source source { get; set; }

            public int worldIndex { get; set; }

            public void Reset()
            {
                this.comicData = null;
                this.callback = null;
                this.cleanup = true;
                this.source = Source.None;
                this.worldIndex = -1;
                this.closeAfterDisableStoryPopup = false;
            }
        }

        public class ContentMissing
        {
            /// <summary>
            /// All four fields start at their type defaults: zero, false or null.
            /// </summary>
            public int globalLevelIndex;
            public bool onlyCheckRequiredContent;
            public ShouldShowContentMissing.ContentMissingPrompt contentMissingPrompt;
            public Action onDownloadFinished;
        }

        public class DialyBucks
        {
            /// <summary>
            /// Only shouldShowClaimPopup is set explicitly, to the false it would hold anyway; the
            /// other flags and onClose keep their defaults.
            /// </summary>
            public DialyBucks()
            {
                this.shouldShowClaimPopup = false;
            }

            public bool shouldShowClaimPopup { get; set; }

            public bool shouldShowStarterPackOnClose { get; set; }

            public bool shouldContinueOnClose { get; set; }

            public bool shouldShowClaimOnClose { get; set; }

            public System.Action onClose { get; set; }
        }

        public class HardModeUnlocked
        {
            public HardModeUnlocked()
            {
            }

            public HardModeUnlockedView.State state { get; set; }
        }

        public class IdentityConflict
        {
            public IdentityConflict()
            {
                this.shouldShowResolvePopup = false;
            }

            public bool shouldShowResolvePopup { get; set; }

            /// <summary>
            /// Needs the full namespace, because inside this nested class the name IdentityConflict
            /// refers to the class itself.
            /// </summary>
            public Alsanor.Services.Identity.IdentityConflict identityConflict { get; set; }
        }

        public class LivesAdded
        {
            public System.Action callback { get; set; }
        }

        public class Lost
        {
            public LossReasonId lossReason { get; set; }
        }

        public class MFS
        {
            public string type { get; set; }
        }

        public class Modal
        {
            /// <summary>
            /// Full namespace needed for the same reason, since the nested Modal hides
            /// Alsanor.Futurama.Modal here.
            /// </summary>
            public Alsanor.Futurama.Modal modalData { get; set; }

            public string worldId { get; set; }

            public System.Action callback { get; set; }
        }

        public class OutOfCurrency
        {
            public bool isActive { get; set; }

            public int amountCurrencyRequired { get; set; }
        }

        public class Shop
        {
            // Where the shop was called from.
            public enum Referral
            {
                None,
                Map,
                Collections,
                CardDetail,
                AddLives,
                BuyBoosts,
                BuyCards,
                AdSpin,
                PostGameBoost
            }

            public enum Context
            {
                Default,
                Map,
                Collection
            }

            /// <summary>
            /// onPurchaseFinished is nulled separately because Reset does not touch it.
            /// </summary>
            public Shop()
            {
                this.onPurchaseFinished = null;
                this.Reset();
            }

            public string startTab { get; set; }

            public bool hideTabs { get; set; }

            public bool isTutorial { get; set; }

            public string tutorialPriceText { get; set; }

            public System.Action<bool> onPurchaseFinished { get; set; }

            public System.Action onClose { get; set; }

            public ShopBundle pendingPurchase { get; set; }

            public Context context { get; set; }

            public Referral referral { get; set; }

            /// <summary>
            /// Restores startTab, hideTabs, onClose and referral only. isTutorial,
            /// tutorialPriceText, onPurchaseFinished, pendingPurchase and context keep their
            /// values.
            /// </summary>
            public void Reset()
            {
                this.startTab = null;
                this.hideTabs = false;
                this.onClose = null;
                this.referral = UIState.Shop.Referral.None;
            }

            /// <summary>
            /// Each named referral except None gives a string equal to its enum name; None gives an
            /// empty string.
            /// </summary>
            public static string ReferralToTrackingString(Referral referral)
            {
                switch (referral)
                {
                    case Referral.Map:
                        return "Map";
                    case Referral.Collections:
                        return "Collections";
                    case Referral.CardDetail:
                        return "CardDetail";
                    case Referral.AddLives:
                        return "AddLives";
                    case Referral.BuyBoosts:
                        return "BuyBoosts";
                    case Referral.BuyCards:
                        return "BuyCards";
                    case Referral.AdSpin:
                        return "AdSpin";
                    case Referral.PostGameBoost:
                        return "PostGameBoost";
                    default:
                        return string.Empty;
                }
            }
        }

        public class Sidebar
        {
            /// <summary>
            /// Constructor and Reset share one path, so open starts false.
            /// </summary>
            public Sidebar()
            {
                this.Reset();
            }

            public bool open { get; set; }

            public void Reset()
            {
                this.open = false;
            }
        }

        public class StarterPack
        {
            public enum TrackingOrigin
            {
                None,
                WorldMap,
                Popup
            }

            public StarterPack()
            {
            }

            public bool showStarterPackPopup { get; set; }

            public TrackingOrigin trackingOrigin { get; set; }
        }

        public class StoryBook
        {
            public int startWorld;
            public int startComic;

            public bool showArtGallery;
            public string characterToShow;

            public StoryBook()
            {
            }

            /// <summary>
            /// Only the two start indices return to 0; showArtGallery and characterToShow keep
            /// their values.
            /// </summary>
            public void Reset()
            {
                this.startWorld = 0;
                this.startComic = 0;
            }
        }

        public class Twitcher
        {
            // Where the twitcher was called from.
            public enum Source
            {
                None,
                WorldMap,
                InGameNotification,
                Notification,
                Unknown
            }

            public Twitcher()
            {
            }

            public string selectedCharacter { get; set; }

            public Source source { get; set; }

            public string backTransition { get; set; }

            /// <summary>
            /// selectedCharacter becomes an empty string rather than null, and backTransition is
            /// kept.
            /// </summary>
            public void Reset()
            {
                this.selectedCharacter = string.Empty;
                this.source = UIState.Twitcher.Source.None;
            }
        }

        public class WorldMap
        {
            public WorldMap()
            {
                this.Reset();
            }

            public bool autostartNextLevel { get; set; }

            public WorldMapView.FlightAnimation flightAnimation { get; set; }

            public int animateLevelWonIndex { get; set; }

            public bool animateUnlock { get; set; }

            public bool showBucksTutorial { get; set; }

            public bool showHardModeUnlocked { get; set; }

            /// <summary>
            /// After Reset, animateUnlock is true and animateLevelWonIndex is -1. showBucksTutorial
            /// and showHardModeUnlocked are not reset.
            /// </summary>
            public void Reset()
            {
                this.autostartNextLevel = false;
                this.flightAnimation = WorldMapView.FlightAnimation.None;
                this.animateLevelWonIndex = -1;
                this.animateUnlock = true;
            }
        }

        public UIState.BoostPurchase boostPurchase { get; private set; }

        public AddLives addLives { get; private set; }

        public UIState.IdentityConflict identityConflict { get; private set; }

        public LivesAdded livesAdded { get; private set; }

        public UIState.ContentMissing contentMissing { get; private set; }

        public BoostGift boostGift { get; private set; }

        public BoostUnlocked boostUnlocked { get; private set; }

        public UIState.Comic comic { get; private set; }

        public UIState.Modal modal { get; private set; }

        public UIState.WorldMap worldMap { get; private set; }

        public UIState.BoostInfo boostInfo { get; private set; }

        public UIState.AppHud appHud { get; private set; }

        public UIState.StoryBook storyBook { get; private set; }

        public UIState.Twitcher twitcher { get; private set; }

        public UIState.Lost lost { get; private set; }

        public UIState.Sidebar sidebar { get; private set; }

        public UIState.StarterPack starterPack { get; private set; }

        public Collections collections { get; private set; }

        public AdSpin adSpin { get; private set; }

        public DialyBucks dailyBucks { get; private set; }

        public Shop shop { get; private set; }

        public OutOfCurrency outOfCurrency { get; private set; }

        public MFS mfs { get; private set; }

        public HardModeUnlocked hardModeUnlocked { get; private set; }

        /// <summary>
        /// Every per-screen property is set here and nowhere else in this class. After construction
        /// none of them is null, and every reader sees the same instance for as long as this
        /// UIState exists.
        /// </summary>
        public UIState()
        {
            this.boostPurchase = new BoostPurchase();
            this.addLives = new AddLives();
            this.identityConflict = new IdentityConflict();
            this.livesAdded = new LivesAdded();
            this.contentMissing = new ContentMissing();
            this.boostGift = new BoostGift();
            this.boostUnlocked = new BoostUnlocked();
            this.comic = new Comic();
            this.modal = new Modal();
            this.worldMap = new WorldMap();
            this.boostInfo = new BoostInfo();
            this.appHud = new AppHud();
            this.storyBook = new StoryBook();
            this.twitcher = new Twitcher();
            this.lost = new Lost();
            this.sidebar = new Sidebar();
            this.starterPack = new StarterPack();
            this.collections = new Collections();
            this.adSpin = new AdSpin();
            this.dailyBucks = new DialyBucks();
            this.shop = new Shop();
            this.outOfCurrency = new OutOfCurrency();
            this.mfs = new MFS();
            this.hardModeUnlocked = new HardModeUnlocked();
        }
    }
}
