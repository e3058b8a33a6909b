/*
 * Contract for the level-lost view: write-only texts and flags, retry, quit and collections
 * events, and setters for the world, the objective icons, the objective and Facebook button
 * states, and the collectibles.
 */
using System.Collections.Generic;
using System;

namespace Alsanor.Futurama
{
	public interface ILostView : IRoundEndBaseView, IWireableView
	{
		event Action onRetry;
		event Action onQuit;
		event Action onCollections;
		
		string titleText{set;}
		string hardModeTitleText{set;}
		string hardModeSubtitleText{set;}
		string bubbleText{set;}
		string buttonText{set;}
		string bodyText{ set; }
		string faceBookDescriptionText { set; }
		bool showHardModeTitle { set; }

		void SetWorld (string world);
		void InitIcons (IList<ObjectiveProgress> progress);
		void SetObjectivesActive (bool active);
		void SetFacebookButtonActive (bool active);
		void ShowCollectibles(bool animate, float delay);
	}
}
