/*
 * View contract for the won screen: write-only texts, including a hard mode title and subtitle,
 * events for next, retry, quit and collections, and setters for world, stars, Facebook button and
 * score.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    
    public interface IWonView : IRoundEndBaseView, IWireableView, IMediatableView
    {
        event Action onNext;
        event Action onRetry;
        event Action onQuit;
        event Action onCollections;
        string titleText { set; }
        string hardModeTitleText { set; }
        string hardModeSubtitleText{ set; }
        string bubbleText { set; }
        string nextButtonText { set;  }
        string faceBookDescriptionText { set;  }
        bool showHardModeTitle { set; }
        void SetWorld(string world);
        void SetStars(int value, bool animate);
        void SetFacebookButtonActive(bool active);
        /// <summary>
        /// SetScore takes the prefix and thousands separator from the caller, so formatting is
        /// chosen outside the view; it also receives the star count and an animate flag.
        /// </summary>
        void SetScore(int value, string prefixText, string thousandsSeparator, bool animate, int stars);
    }
}
