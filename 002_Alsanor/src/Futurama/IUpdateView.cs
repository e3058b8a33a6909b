/*
 * Defines a wireable, mediatable view with three write-only texts and an onUpdate event for
 * listeners.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IUpdateView : IWireableView, IMediatableView
    {
        event Action onUpdate;
        string titleText { set; }
        string updateText { set; }
        string captionText { set; }
    }
}
