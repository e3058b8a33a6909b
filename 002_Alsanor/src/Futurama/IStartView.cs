/*
 * Start view contract shown before a round. Titles and texts are written in, including separate
 * hard mode ones. Stars, target, objectives, character, world, boss and event sticker are set
 * through methods, and onStart and onCancel report the player's choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IStartView : IWireableView, IMediatableView
    {
        event Action onStart;
        event Action onCancel;
        float collectionShowDuration { set; }
        string titleText { set; }
        string hardModeTitleText { set; }
        string hardModeSubtitleText { set; }
        string buttonText { set; }
        string hardModeScoreObjectiveText { set; }
        string faceBookDescriptionText { set; }
        bool showHardModeTitle { set; }

        void SetStars(int stars);


        /// <summary>
        /// There are three target setters: a friend score with a sprite and text, a star target
        /// with the current stars, or no target.
        /// </summary>
        void SetFriendTargetScore(Sprite sprite, string text);
        void SetStarTarget(int currentStars, string text);
        void SetNoTarget();

        void SetObjectives(List<ObjectiveProgress> objectives, string description);
        /// <summary>
        /// Hard mode objectives take an extra score objective string before the description.
        /// </summary>
        void SetHardModeObjectives(List<ObjectiveProgress> objectives, string scoreObjective, string description);

        void SetCharacter(string name, string nameTranslation, string skin);
        void SetWorld(string world);
        void SetBossCharacter(string bossCharacter, string nameTranslation);
        void SetFacebookButtonActive(bool active);
        void SetEventSticker(EventTypeId eventId);

        /// <summary>
        /// The collectibles state takes an active flag and an end DateTime, and initialization
        /// takes view data and an audio service.
        /// </summary>
        void SetCollectiblesState(bool active, DateTime endTime);
        void InitCollectibles(CollectiblesProgressView.ViewData data, IAudioService audioService);
    }
}
