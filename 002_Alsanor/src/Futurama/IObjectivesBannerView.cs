/*
 * Contract for the objectives banner: set its objectives with a description or a boss character's
 * names and title, hide it, and hear continue and click events.
 */
using System.Collections.Generic;
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface IObjectivesBannerView : IWireableView, IMediatableView
	{
		event Action onContinue;
		event Action onClick;

		void SetObjectives(List<ObjectiveProgress> objectives, string description);
		void SetBossCharacter(string name, string nameTranslation, string title);
		void Hide();
	}
}
