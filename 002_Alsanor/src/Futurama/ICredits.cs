/*
 * Updateable credits content as parallel lists of page titles and texts.
 */
using Alsanor.Foundation.Json;

using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface ICredits : IUpdateable
	{
		List<string> pageTitles { get; }
		List<string> pageTexts { get; }
	}
}
