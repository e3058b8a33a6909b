/*
 * Contract for the like-us popup: four write-only texts, with yes and no raised as separate
 * events.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface ILikeUsView : IWireableView, IMediatableView
	{
		event System.Action onYes;
		event System.Action onNo;
		string titleText{ set; }
		string captionText{ set; }
		string yesText{ set; }
		string noText{ set; }
	}
}
