/*
 * Contract for the meta map: it reports world selection by index, level selection by two ints, and
 * unfold and enable events, and takes world infos, button texts, nested friend data lists and a
 * Refresh call.
 */
using System.Collections.Generic;
using System;

namespace Alsanor.Futurama
{
	public interface IMetaMapView : Alsanor.Strange.Mediators.IMediatableView
	{
		event System.Action<int> onWorldSelected;
		event System.Action<int, int> onLevelSelected;
		event System.Action onWorldUnfold;
		event System.Action onEnable;

		List<MetaMapMediator.WorldInfo> worldInfos { set; }
		string buttonText { set; }
		string buttonLockedText{ set; }
		string comingSoonText{ set; }
		string masteredText{ set; }

		List<List<FriendProgressData>> friendsData { set; }

		void Refresh ();
	}
}
