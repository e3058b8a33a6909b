using System;

namespace Alsanor.Modules.Signals
{
	/// <summary>
	/// Marks a signal dispatched from the Unity side (frame and session ticks); nothing reads it at
	/// run time.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class UnityInjectAttribute : Attribute
	{
	}
}
