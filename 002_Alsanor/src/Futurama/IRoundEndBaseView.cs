/*
 * Round-end view base contract: SetCharacter takes a name, translated name, skin and expression,
 * and collectibles are set up with view data and an audio service, then toggled.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IRoundEndBaseView : IWireableView, IMediatableView
    {
        void SetCharacter(string name, string nameTranslation, string skin, string expression);

        void SetupCollectibles(CollectiblesProgressView.ViewData data, IAudioService audioService);
        /// <summary>
        /// visible defaults to false when only active and lockButtons are given.
        /// </summary>
        void SetCollectiblesActive(bool active, bool lockButtons, bool visible = false);
    }
}
