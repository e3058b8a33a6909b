/*
 * Constant strings for the popup show, instant-show and hide states and the panel IN and OUT
 * triggers.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class UIConstants
    {
        public const string POPUP_HIDE = "Hide";
        public const string POPUP_SHOW = "Show";
        public const string POPUP_INSTANT_SHOW = "InstantShow";
        public const string PANEL_TRIGGER_IN = "IN";
        public const string PANEL_TRIGGER_OUT = "OUT";
    }
}
