/*
 * Companion state with a charge, a color, a move budget and an input type. It charges by int
 * amounts, extracts charge as a float, resets or fills up, and reacts to level win, loss and
 * extra-move resumes.
 */
namespace Alsanor.Futurama
{
    public interface ICompanion
    {
        CompanionState state { get; set; }
        CompanionState previousState { get; set;  }
        /// <summary>
        /// chargeLevel is a float while requiredCharge and totalCharge are ints, so the level is a
        /// derived value rather than a raw count.
        /// </summary>
        float chargeLevel { get;  }
        ColorId currentColor { get; set; }
        /// <summary>
        /// requiredCharge and chargeModifier are settable, so the charge needed can change at
        /// runtime.
        /// </summary>
        int requiredCharge { get; set; }
        int totalCharge { get; }
        float chargeModifier { get; set; }
        string descriptionLocalizationKey { get; set; }
        bool isCancelable { get; set; }
        int movesAmount { get; set; }
        int remainingMoves { get; set; }
        CompanionInputType inputType { get; set; }

        void Charge(int amount);
        bool ShouldCharge();
        float ExtractCharge();
        void Reset();
        void ChargeToFull();
        void LevelWin();
        void LevelLose();
        void ResumeWithExtraMoves();        
    }
}
