/*
 * Contract for the extra-moves view: callers push texts and flags through write-only properties
 * and one Init call, and react to the three parameterless events it raises.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IExtraMovesView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
	{
		event Action onBuyMoves;
		event Action onContinue;
		event Action onShowOffer;
		string buttonBuyMovesText{ set; }
		string buttonBuyMovesPriceText{set;}
		string buttonContinueText{ set; }
		string descriptionText { set; }
		string tutorialFreeText { set; }
		bool offerAviable { set; }
		string offerType { set; }

		void Init (string titleText, string missingText, string captionText,IList<ObjectiveProgress> progress, IList<BoostType> boostTypes, bool eventActive);
		/// <summary>
		/// The showFinger flag picks whether the tutorial shows a finger; HideTutorial takes no
		/// arguments.
		/// </summary>
		void ShowTutorial(bool showFinger);
		void HideTutorial();
	}
}
