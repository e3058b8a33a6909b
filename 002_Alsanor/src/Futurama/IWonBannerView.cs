/*
 * Banner view contract: it takes a title, can show or hide itself, and raises continue and click
 * events.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IWonBannerView : IWireableView, IMediatableView
    {
        event Action onContinue;
        event Action onClick;
        string titleText { set; }
        void Show();
        void Hide();
    }
}
