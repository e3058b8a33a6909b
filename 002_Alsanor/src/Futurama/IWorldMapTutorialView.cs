/*
 * Contract for a world-map tutorial view offering setup with an isSetup flag, activation, step
 * selection, a click event and node-progress queries.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IWorldMapTutorialView : IMediatableView
    {

        event Action onClicked;


        bool isSetup { get; }
        void Setup();

        void SetActive(bool active);
        void SetTutorialStep(WorldMapTutorialView.TutorialStep step);

        bool HasReachedSecondNode();
        bool HasLeftFirstNode();
        bool HasLeftSecondNode();
    }
}
