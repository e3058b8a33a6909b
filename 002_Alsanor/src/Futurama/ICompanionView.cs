/*
 * Companion view that raises activate and cancel events. It shows progress, a bubble with optional
 * close, score effects and numbered celebrations, and is initialized for boss battles or not. It
 * instantiates a character with a skin and toggles event state and the button.
 */
using Entitas;

namespace Alsanor.Futurama
{
    public interface ICompanionView : IWireableView
    {
        event System.Action activateCompanion;
        event System.Action cancelCompanion;
        int celebrationAnimationsCount { get; }

        void ShowProgress(float progress);
        void HideButton();
        void ShowBubble(bool vis, string text, bool isCloseVisible);
		void UpdateState(CompanionState state, bool showFinger);
        void Show();
        void Hide();
		void ShowCompanionScoreEffect(int score);
		/// <summary>
		/// Index values come from celebrationAnimationsCount, which gives the number available.
		/// </summary>
		void PlayCelebrationAnimation(int index);
		void Init(bool isBossBattle);
		void InstatiateCharacter(CharacterId characterId, string characterSkin);
        void SetEventActive(bool active);
        void DisableCompanionButton();
    }
}
