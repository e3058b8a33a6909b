using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Either button advances to the next level; only continue also unlocks the rating achievement
    /// and opens feedback.
    /// </summary>
    public class FeedbackMediator : ManagedMediator<IFeedbackView>
    {
        [Inject]
        public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }

        [Inject]
        public IHelpshiftService helpShiftService { get; set; }

        [Inject]
        public IAchievementsService achievementsService { get; set; }


        protected override void WireUp()
        {
            view.onContinue += OnContinue;
            view.onQuit += OnQuit;

            RefreshView();
        }

        protected override void TearDown()
        {
            view.onContinue -= OnContinue;
            view.onQuit -= OnQuit;
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_feedback_title");
            view.captionText = localizationService.GetText("ui_feedback_caption");
            view.continueText = localizationService.GetText("ui_feedback_button");
        }

        private void OnContinue()
        {
            // Advancing is dispatched before the feedback window opens, so the level flow moves on
            // regardless of what the player does in feedback.
            Quit();

            //Leaving feedback or submiting feedback volunteerly can be seen as a way of rating the game 
            //and therefore the player can be rewarded with a badge earned per rating the game once (achievementsService) 
            achievementsService.Unlock("GAME_RATING_ACHIEVEMENT_ID");

            helpShiftService.ShowFeedback();
        }

        private void OnQuit()
        {
            Quit();
        }

        /// <summary>
        /// Passing true asks the next-level step to evaluate its conditions rather than skip them.
        /// </summary>
        private void Quit()
        {
            bool evaluateConditions = true;
            advanceToNextLevel.Dispatch(_screenId, evaluateConditions);
        }
    }
}
