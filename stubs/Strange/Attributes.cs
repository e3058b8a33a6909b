// Stand-in for StrangeIoC: the [Inject] and [PostConstruct] markers, in the global namespace as the game uses them bare.
using System;

/// <summary>
/// Marks a public settable property that the injector fills from the bindings.
/// </summary>
[AttributeUsage(AttributeTargets.Property, Inherited = true)]
public class InjectAttribute : Attribute
{
}

/// <summary>
/// Marks a public parameterless method that the injector calls once the properties are set.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = true)]
public class PostConstructAttribute : Attribute
{
}
