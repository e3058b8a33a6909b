/*
 * View contract that takes a title and an array of mediator-defined rows as write-only inputs,
 * with onClose as its only event.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IPreGameBoostInfoView : IWireableView, IMediatableView
    {
        event Action onClose;

        string titleText { set; }
        PreGameBoostInfoMediator.ViewData[] viewData { set; }
    }
}
