/*
 * Queue of Action calls, run one at a time while HasNext is true.
 */
using Alsanor.Coroutines;

namespace Alsanor.Futurama
{
	public interface ICommandQueue
	{
		void Add(System.Action commandCall);
		bool HasNext();
		void ExecuteNext();
	}
}
