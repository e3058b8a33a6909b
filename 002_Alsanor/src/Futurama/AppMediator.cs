/*
 * Mediator bound to an IAppView that adds nothing to its base.
 */
using UnityEngine;
using Alsanor.Strange.Mediators;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class AppMediator : Mediator<IAppView>
	{

	}
}
