/*
 * Tooltip contract: settable text, position, auto-remove delay and a removal callback that
 * receives the tooltip itself, plus Show, Remove and onTouch.
 */
using System;
using UnityEngine;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
    public interface IToolTip
    {
        event Action onTouch;

        string text { get; set; }
        Vector2<float> position { get; set; }
        float autoRemoveDelay { get; set; }
        Action<IToolTip> onRemove { get; set; }

        void Show();
        void Remove();
    }
}
