/*
 * Empty component with one shared instance exposed through the static instance property.
 */
using Entitas;

namespace Alsanor.Futurama
{
	public class DefaultComponent : IComponent
	{
		static readonly IComponent _instance = new DefaultComponent();
		public static IComponent instance { get { return _instance; } }
	}
}
