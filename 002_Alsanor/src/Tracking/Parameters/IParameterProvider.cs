/*
 * Adds its parameters into a given dictionary from string to object.
 */
using System.Collections.Generic;

namespace Alsanor.Tracking.Parameters
{
	public interface IParameterProvider
	{
		void AddParametersTo(Dictionary<string, object> data);
	}

}
