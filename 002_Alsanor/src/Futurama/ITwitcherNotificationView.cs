/*
 * Notification contract: Show takes twitch view data and a duration, Hide is its counterpart, and
 * there are show-completed and tapped events.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface ITwitcherNotificationView : IMediatableView
    {
        event Action onShowCompleted;
        event Action onTapped;

        void Show(TwitchViewData itemData, float showDuration);
        void Hide();
    }
}
