/*
 * Service contract that shows a tip from either raw text or a localization key, each with a
 * position and delay.
 */
using Alsanor.Strange;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
    public interface IToolTipService
    {
        void ShowTip(string text, Vector2<float> position, float autoRemoveDelay);
        void ShowTipWithLocalizationKey(string localizationKey, Vector2<float> position, float autoRemoveDelay);
    }
}
