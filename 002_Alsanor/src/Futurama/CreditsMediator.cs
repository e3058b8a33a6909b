/*
 * Connects the credits view to the injected signals and data. A start-credits signal makes the
 * view play its pages with the page time from settings and the titles and texts from the credits
 * data. When the view reports the last page is done, the game-finished signal is dispatched.
 * WireUp subscribes and TearDown unsubscribes the same two handlers, so the pair must stay
 * matched.
 */
using strange.extensions.context.api;

namespace Alsanor.Futurama
{
    public class CreditsMediator : ManagedMediator<ICreditsView>
    {
        [Inject] public GameFinishedSignal gameFinishedSignal { get; set; }
        [Inject] public ICredits credits { get; set; }
        [Inject] public ISettings settings { get; set; }
        
        [Inject] public StartCreditsSignal startCredits { get; set; }

        protected override void WireUp()
        {
            view.onCreditsFinished += OnCreditsFinished;
            
            startCredits.AddListener(OnStartCredits);
        }

        protected override void TearDown()
        {
            view.onCreditsFinished -= OnCreditsFinished;
            
            startCredits.RemoveListener(OnStartCredits);
        }
        
        public override void RefreshView()
        {
            // Clears the page before any credits start; the view's Setup must run before
            // OnStartCredits.
            view.Setup();
        }

        void OnStartCredits(){
            view.StartCredits(settings.creditsPageTime, credits.pageTitles, credits.pageTexts);
        }
        
        void OnCreditsFinished()
        {
            gameFinishedSignal.Dispatch();
        }
    }
}
