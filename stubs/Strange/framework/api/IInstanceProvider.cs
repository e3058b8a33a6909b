// Stand-in for StrangeIoC: gives out instances by type (the injection binder is bound under this key).
using System;

namespace strange.framework.api
{
	public interface IInstanceProvider
	{
		T GetInstance<T>();
		object GetInstance(Type key);
	}
}
