/*
 * Works out the player's lives cap and refill time from injected settings, the user's collection
 * rewards and any running event, recomputing both on every read.
 */
namespace Alsanor.Futurama
{
    public class Lives : ILives
    {   
        [Inject]
        public ISettings settings
        {
            get;
            set;
        }

        [Inject]
        public IEvents events
        {
            get;
            set;
        }

        [Inject]
        public IUser user
        {
            get;
            set;
        }

        public Lives ()
        {
        }

        public int maxLives
        {
            get
            {
                if (settings == null) {
                    return 0;
                }

                // Example: a settings cap of 5 plus 2 reward lives gives 7. Only settings is
                // checked for null here.
                return settings.maxLives + user.collectionsData.rewardExtraLives;
            }
        }

        public int livesRefillTimeSeconds
        {
            get
            {
                if (settings == null) {
                    return 0;
                }

                // While a shorter-refill event runs, the duration from its options replaces the
                // one in settings.
                if (events.currentEventType == EventTypeId.ShorterLivesRefillDuration) {
                    return events.currentEvent.options.As<EventOptionsShorterLivesRefillDuration>().livesRefillTimeSeconds;
                }

                return settings.livesRefillTimeSeconds;
            }
        }
    }
}
