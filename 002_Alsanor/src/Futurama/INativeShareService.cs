/*
 * Shares a screenshot with random text from a localisation key base, optionally with a Rect.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface INativeShareService
	{
		void ShareScreenshotWithRandomText(string localizationKeyBase);
		void ShareScreenshotWithRandomText(string localizationKeyBase, Rect rect);
	}
}
