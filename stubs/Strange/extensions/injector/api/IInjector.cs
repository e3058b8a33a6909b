// Stand-in for StrangeIoC: injects an existing object ([Inject] properties, then [PostConstruct]).
namespace strange.extensions.injector.api
{
	public interface IInjector
	{
		object Inject(object target);
	}
}
