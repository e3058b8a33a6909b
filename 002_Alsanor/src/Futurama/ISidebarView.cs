/*
 * Sidebar contract: tab switches report an int index and a finished event. SwitchTabTo and
 * TriggerAnimation take callbacks.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface ISidebarView : IWireableView, IMediatableView
    {
        event Action<int> onSwitchTab;
        event Action onSwitchTabFinished;

        void Close();

        void SwitchTabTo(int tabIndex, Action onStartSwitch);

        /// <summary>
        /// startDelay defaults to 0 and callback to null, so a trigger name alone is enough.
        /// </summary>
        void TriggerAnimation(string animationTrigger, float startDelay = 0.0f, Action callback = null);
    }
}
