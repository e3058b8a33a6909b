/*
 * Works out the adaptive difficulty factor for the level about to start and applies it to
 * companion charging and to the player's boss-battle hitpoints. Replays, tutorial levels, level
 * progress outside the configured range and missing modifier tables all end early with the
 * companion factor at 1. Otherwise it picks a value from the level modifier array by the latest
 * attempt count, scales it by the user's own multiplier and clamps it. InitBossBattle reads
 * playerHitpointsModifer, so this command must run before it.
 */
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class InitAdaptiveDifficultyModifiers : Command
    {
        [Inject]
        public ICompanion companion { get; set; }
        [Inject]
        public ILevel level { get; set; }
        [Inject]
        public IUser user { get; set; }
        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }
        [Inject]
        public ITutorial tutorial { get; set; }
        [Inject]
        public ISettings settings { get; set; }
        [Inject]
        public IBossBattle bossBattle { get; set; }

        public override void Execute()
        {
            // This is set first so that every early return below leaves the companion at the
            // neutral value 1.
            companion.chargeModifier = 1f;

            if (user.HasScore(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex))
            {
                Log.Debug("INIT ADAPTIVE DIFFICULTY : REPLAY -> NO MODIFIERS");
                return;
            }

            if (tutorial.hasSteps)
            {
                Log.Debug("INIT ADAPTIVE DIFFICULTY : TUTORIAL -> NO MODIFIERS");
                return;
            }

            // Both bounds are inclusive. With startingAt 10 and endingAt 50, progress values of 10
            // and 50 continue, while 9 and 51 return.
            if (settings.adaptiveDifficulty.startingAt > levelDataProvider.currentLevelProgress ||
                levelDataProvider.currentLevelProgress > settings.adaptiveDifficulty.endingAt)
            {
                Log.Debug(string.Format("INIT ADAPTIVE DIFFICULTY : NO ADAPTIVE DIFFICULTY (current={0}, start={1}, end={2})", levelDataProvider.currentLevelProgress, settings.adaptiveDifficulty.startingAt, settings.adaptiveDifficulty.endingAt) );
                return;
            }

            var globalModifier = settings.adaptiveDifficulty.GetGlobalModifier(levelDataProvider.currentLevelProgress);
            var averageAttempts = user.GetAverageLevelAttempts(settings.adaptiveDifficulty.amountTriesForAverage);
            var levelModifier = settings.adaptiveDifficulty.GetLevelModifier(averageAttempts);

            if (globalModifier == null || levelModifier == null)
            {
                Log.Info("INIT ADAPTIVE DIFFICULTY : MODIFIERS NOT AVAILABLE");
                return;
            }

            var modifierArray = levelModifier.GetModifiers(globalModifier, averageAttempts);
            // The latest attempt count selects the array entry and is clamped to the last index.
            // With a last history value of 7 and five modifiers, index 4 is used. Both the history
            // list and the array must hold at least one element.
            var lastAttemptIndex = System.Math.Min(user.levelAttemptsHistory[user.levelAttemptsHistory.Count - 1], modifierArray.Length - 1);
            var chargeMC = modifierArray[lastAttemptIndex];
            var chargeModifier = chargeMC * user.companionChargeMultiplier;

            // The value is clamped to maxValue first and then to minValue. For example, 1.2 times
            // a user multiplier of 1.5 gives 1.8, and a maxValue of 1.5 cuts that to 1.5. If
            // minValue were above maxValue, minValue would win.
            chargeModifier = System.Math.Min(settings.adaptiveDifficulty.maxValue, chargeModifier);
            chargeModifier = System.Math.Max(settings.adaptiveDifficulty.minValue, chargeModifier);
            Log.Info(string.Format("ADAPTIVE DIFFICULTY MODIFIER : TOTAL = {0}, BASE = {1}, USER = {2}", chargeModifier, chargeMC, user.companionChargeMultiplier));

            // The same clamped factor goes to both the companion charge and the boss-battle player
            // hitpoints.
            companion.chargeModifier = chargeModifier;
            bossBattle.playerHitpointsModifer = chargeModifier;
        }
    }
}
