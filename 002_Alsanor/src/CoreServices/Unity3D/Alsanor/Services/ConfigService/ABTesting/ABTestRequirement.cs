using Alsanor.Foundation.Json;

namespace Alsanor.CoreServices.Unity3D.Alsanor.Services.ConfigService.ABTesting
{
	/// <summary>
	/// One entry of an A/B test's "requirements": the name picks the validator, Value is checked by
	/// it.
	/// </summary>
	public class ABTestRequirement
	{
		public string Name { get; private set; }
		public JSONNode Value { get; private set; }

		public ABTestRequirement(string name, JSONNode value)
		{
			Name = name;
			Value = value;
		}
	}
}
