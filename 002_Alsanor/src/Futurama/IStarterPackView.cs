/*
 * Starter pack offer contract: eight text fields, an old price text and visibility flag, content
 * set from a list of ShopBundle rewards, and purchase, quit and retry events.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IStarterPackView : IWireableView, IMediatableView
    {
        event Action onPurchase;
        event Action onQuit;
        event Action onRetry;

        string titleText { set; }
        string captionText { set; }
        string buttonText { set; }
        string timerText { set; }
        string errorMessageText { set; }
        string retryText { set; }
        string discountAmountText { set; }
        string discountText { set; }

        string oldPriceText { set; }
        /// <summary>
        /// oldPriceText and showOldPrice are set independently.
        /// </summary>
        bool showOldPrice { set; }

        void InitContent(List<ShopBundle.Reward> content);
        /// <summary>
        /// Takes a single bool; the error and retry texts are separate write-only inputs.
        /// </summary>
        void ShowErrorMessage(bool showErrorMessage);
    }
}
