/*
 * Pregame boost bar contract: button data is keyed by BoostType and pushed in through Init and
 * Refresh, presses come back as events, and tutorial steps are started and reset from outside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IPregameBoostView : IMediatableView
    {
        event Action onShowBoostInfo;
        /// <summary>
        /// Carries the pressed BoostType together with a Vector2.
        /// </summary>
        event Action<BoostType, Vector2> onButtonPressed;

        string selectBoostText { set; }

        /// <summary>
        /// Init also takes a free text; Refresh takes only the button data.
        /// </summary>
        void Init(IDictionary<BoostType, PregameBoostButton.Data> buttonData, string freeText);
        void Refresh(IDictionary<BoostType, PregameBoostButton.Data> buttonData);

        void SetEvent(EventTypeId eventType);
        void InitTutorialStep(string text, BoostType boostType);
        void ResetTutorial();
    }
}
