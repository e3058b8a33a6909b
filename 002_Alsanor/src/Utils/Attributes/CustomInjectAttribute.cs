using System;

namespace Alsanor.Utils.Attributes
{
	/// <summary>
	/// Marks a signal that the game binds itself; nothing reads it at run time.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class CustomInjectAttribute : Attribute
	{
	}
}
