using Alsanor.Foundation.Json;

namespace Alsanor.Solvovio
{
    /// <summary>
    /// A base class for event options. Generally event options could be anything that the architect needs 
    /// to configure for a particular event type. As it can not be foretold what this will be, the base class 
    /// has to be generic.
    /// </summary>
    public class EventOptions
    {
        public EventOptions()
        {
        }


        /// <summary>
        /// Creates the options matching the event type.
        /// </summary>
        /// <returns>The event options.</returns>
        /// <param name="eventType">Event type.</param>
        /// <param name="data">Data.</param>
        public static EventOptions Parse(EventTypeId eventType, JSONNode data)
        {
            // Each event type with options needs a case here; unlisted types get a bare
            // EventOptions, so As<T>() on them returns null.
            switch (eventType) {
                case EventTypeId.ShorterLivesRefillDuration:
                    return new EventOptionsShorterLivesRefillDuration(data);
                case EventTypeId.BoomBoomBombs:
                    return new EventOptionsBoomBoomBombs(data);
                case EventTypeId.UeberDoomlivery:
                    return new EventOptionsUeberDoomlivery(data);
                case EventTypeId.HurrahMoreScore:
                    return new EventOptionsHurrahMoreScore(data);
                case EventTypeId.ExtraMoves:
                    return new EventOptionsExtraMoves(data);
            }

            return new EventOptions();
        }

        /// <summary>
        /// Cast the options to specific event option.
        /// </summary>
        public T As<T>() where T : EventOptions
        {
            return this as T;
        }
    }

    /// <summary>
    /// Options for the ShorterLivesRefillDuration event: the lives refill time in seconds.
    /// </summary>
    public class EventOptionsShorterLivesRefillDuration : EventOptions
    {
        public EventOptionsShorterLivesRefillDuration(JSONNode data)
        {
            livesRefillTimeSeconds = data.GetInt("livesRefillTimeSeconds");
        }

        public int livesRefillTimeSeconds { get; private set; }
    }

    /// <summary>
    /// Options for the BoomBoomBombs event: the number of explosions.
    /// </summary>
    public class EventOptionsBoomBoomBombs : EventOptions
    {
        public EventOptionsBoomBoomBombs(JSONNode data)
        {
            amountExplosions = data.GetInt("amountExplosions");
        }

        public int amountExplosions { get; private set; }
    }

    /// <summary>
    /// Options for the UeberDoomlivery event: a single amount.
    /// </summary>
    public class EventOptionsUeberDoomlivery : EventOptions
    {
        public EventOptionsUeberDoomlivery(JSONNode data)
        {
            amount = data.GetInt("amount");
        }

        public int amount { get; private set; }
    }

    /// <summary>
    /// Options for the HurrahMoreScore event: a float score multiplier.
    /// </summary>
    public class EventOptionsHurrahMoreScore : EventOptions
    {
        public EventOptionsHurrahMoreScore(JSONNode data)
        {
            multiplier = data.GetFloat("multiplier");
        }

        public float multiplier { get; private set; }
    }


    /// <summary>
    /// Options for the ExtraMoves event: the number of extra moves.
    /// </summary>
    public class EventOptionsExtraMoves : EventOptions
    {
        public EventOptionsExtraMoves(JSONNode data)
        {
            amount = data.GetInt("amount");
        }

        public int amount { get; private set; }
    }
}
