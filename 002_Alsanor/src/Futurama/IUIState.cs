/*
 * Declares a contract that gathers the state of every screen and popup area, from the shop and
 * world map to modals, the HUD and the sidebar, behind one interface, each exposed as a property
 * typed by a nested class of UIState.
 */
namespace Alsanor.Futurama
{
    public interface IUIState
    {
        /// <summary>
        /// All properties are get-only, so callers reach these state objects but cannot replace
        /// them through this interface.
        /// </summary>
        UIState.BoostPurchase boostPurchase { get; }
        UIState.AddLives addLives { get; }
        UIState.IdentityConflict identityConflict { get; }
        UIState.LivesAdded livesAdded { get; }
        UIState.ContentMissing contentMissing { get; }
        UIState.BoostGift boostGift { get; }
        UIState.BoostUnlocked boostUnlocked { get; }
        UIState.Comic comic { get; }
        UIState.Modal modal { get; }
        UIState.WorldMap worldMap { get; }
        UIState.BoostInfo boostInfo { get; }
        UIState.AppHud appHud { get; }
        UIState.StoryBook storyBook { get; }
        UIState.Twitcher twitcher { get; }
        UIState.Lost lost { get; }
        UIState.Sidebar sidebar { get; }
        UIState.StarterPack starterPack { get; }
        UIState.Collections collections { get; }
        UIState.AdSpin adSpin { get; }
        UIState.DialyBucks dailyBucks { get; }
        UIState.Shop shop { get; }
        UIState.OutOfCurrency outOfCurrency { get; }
        UIState.MFS mfs { get; }
        UIState.HardModeUnlocked hardModeUnlocked { get; }
    }
}
