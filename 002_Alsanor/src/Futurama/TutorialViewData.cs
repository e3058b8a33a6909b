/*
 * Holds the data for one tutorial view: texts, helping-hand points, speaker and a tap flag. There
 * is no constructor, so unset members stay null or false.
 */
namespace Alsanor.Futurama {
	using System.Collections.Generic;
	using Alsanor.Utils.Math;

	public class TutorialViewData {

		public string text { get; set; }
		public string secondaryText { get; set; }
		public IList<Vector2F> helpingHand { get; set; }
		public TutorialStep.Speaker speaker { get; set; }
		public bool tapToContinue { get; set; }
	}
}
