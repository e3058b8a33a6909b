/*
 * Contract for the add-currency screen: it raises events for closing, buying by an integer and
 * retrying. It takes its texts as write-only properties and, on request, shows packages, toggles a
 * retry button and cleans up.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IAddCurrencyView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;
        event Action<int> onBuyClick;
        event Action onRetry;

        string titleText { set; }
        string captionText { set; }
        string retryText { set; }
        string freeText { set; }
        string popularText { set; }

        void ShowRetryButton(bool visible);
        void CleanUp();
        void SetPackages(List<AddCurrencyMediator.PackageData> packages);

    }
}
