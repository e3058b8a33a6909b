/*
 * World map view contract: events report a clicked level, the ship reaching its target, load
 * completion, reaching the next or previous world, and preparing credits. Settable properties feed
 * it the content path, flight animation, level node data, friend progress and unlock flags.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IWorldMapView : IWireableView, IMediatableView
	{
        event Action<int> onLevelClicked;
        event Action<int> onShipReachedTarget;
        event Action onWorldMapLoadComplete;
        event Action onNextWorldReached;
        event Action onPreviousWorldReached;
        event Action onPrepareCredits;

        string worldContentPath { get; set; }
        WorldMapView.FlightAnimation flightAnimation { get; set; }
        bool nextWorldIsUnlocked { get; set; }
        bool isLastWorld { get; set; }
        int startLevel { get; set; }
        int highestPlayableLevel { get; set; }
        bool levelJustGotWon { get; set; }
        /// <summary>
        /// inputEnabled is write-only, as is flightAnimationDelay below; the view offers no way to
        /// read either back.
        /// </summary>
        bool inputEnabled { set; }
        LevelNodeVO[] levelNodeVOs { get; set; }
        bool showSpaceship { get; set; }
        List<FriendProgressData> friendsData { get; set; }
        float flightAnimationDelay { set; }
        bool isAnimatingUnlock { get; set; }

        /// <summary>
        /// Init takes the world id, its index and the ship skin; SetOrientation receives a
        /// UnityEngine ScreenOrientation.
        /// </summary>
        void Init(string worldId, int worldIndex, ShipId shipSkin);
        void SetOrientation(ScreenOrientation orientation);
    }
}
