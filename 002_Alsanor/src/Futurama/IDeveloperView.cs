/*
 * Contract for a developer view that raises close, reset and boost-unlock events, takes info-label
 * text, and refreshes two toggles, each supplied with an Action<bool> handler.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IDeveloperView : IWireableView, IMediatableView
    {
        event Action onClose;
        event Action onResetApp;
        event Action onResetProgressMarker;
        event Action onUnlockBoosts;

        string infoLabelText { set; }
        
        void RefreshLockWorldMapMovement(bool lockWorldMapMovement, string lockWorldMapMovementText, string leftOption, string rightOption, Action<bool> handler);
        void RefreshHideShip(bool hide, Action<bool> handler);

        void ResetAndQuitApp();
    }
}
