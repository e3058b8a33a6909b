using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Alsanor.Foundation.Json.internals
{
	/// <summary>
	/// The default member mapping (public fields and properties by name), less the members marked
	/// with Alsanor.Foundation.Json.JsonIgnoreAttribute.
	/// </summary>
	internal class JsonIgnoreContractResolver : DefaultContractResolver
	{
		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			if (member.IsDefined(typeof(Alsanor.Foundation.Json.JsonIgnoreAttribute), true))
			{
				property.Ignored = true;
			}

			return property;
		}
	}
}
