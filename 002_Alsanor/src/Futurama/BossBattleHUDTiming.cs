/*
 * Shared timing constants for the boss battle HUD; the mediator uses COMBO_EFFECT_DURATION as the
 * length of the combo hit sound.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class BossBattleHUDTiming
    {
        public const float HEALTH_FILL_UP_TIME = 1f;
        public const float COMBO_EFFECT_DURATION = 0.5f;
        public const float ITEM_FLY_UP_BASE = 1f;
        public const float ITEM_FLY_UP_DELAY = 0.02f;
        public const float WIN_ANIMATION_DELAY = 2f;
    }
}
