using System;

namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// Leaves a field or property out when JSON.Serialize writes an object, and out of what
	/// JSON.Deserialize fills.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public sealed class JsonIgnoreAttribute : Attribute
	{
	}
}
