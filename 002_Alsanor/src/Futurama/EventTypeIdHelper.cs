using UnityEngine;
using Alsanor.Lambda.Storage;
using Alsanor.Lambda.Network;
using Alsanor.Lambda.Services;
using Alsanor.Beolab.Live.Events;

namespace Alsanor.Futurama
{
    public static class EventTypeIdHelper
    {
        /// <summary>
        /// Maps a live event type to the base string of its localization key. Every value not
        /// listed, including any added to EventTypeId later, falls through to "none".
        /// MoreCardsPerDay maps to "more_cards_on_bar", which does not follow the enum name, so
        /// search by value when tracing it. Returned strings must match the localization entries
        /// exactly.
        /// </summary>
        public static string GetLocaKeyBase(EventTypeId eventType)
        {
            switch(eventType)
            {
                case EventTypeId.DoubleAdSpinReward:
                    return "double_spin_reward";
                case EventTypeId.DoubleExtraMoves:
                    return "double_extra_moves";
                case EventTypeId.ShorterLivesRefillDuration:
                    return "lives_refill_duration";
                case EventTypeId.DoubleCompanionCharge:
                    return "double_companion_charge";
                case EventTypeId.BoomBoomBombs:
                    return "boom_boom_bombs";
                case EventTypeId.UeberDoomlivery:
                    return "ueber_doomlivery";
                case EventTypeId.DoubleMeal:
                    return "double_meal";
                case EventTypeId.RainbowDays:
                    return "rainbow_days";
                case EventTypeId.HurrahMoreScore:
                    return "hurrah_more_score";
                case EventTypeId.ExtraMoves:
                    return "extra_moves";
                case EventTypeId.DoubleCollectionRewards:
                    return "double_collection_rewards";
                case EventTypeId.DoubleCards:
                    return "double_cards";
                case EventTypeId.MoreCardsPerDay:
                    return "more_cards_on_bar";
            }

            return "none";
        }
    }
}
