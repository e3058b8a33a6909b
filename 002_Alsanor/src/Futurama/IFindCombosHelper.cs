/*
 * Single Execute method taking a combo list, an index list and a quitEarly flag, returning
 * nothing.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IFindCombosHelper
	{
		void Execute(IList<Combo> combos, IList<int> indices, bool quitEarly);
	}
}
