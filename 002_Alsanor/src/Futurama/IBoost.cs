/*
 * The boost in use. Activate selects a BoostType, and board indices arrive through HandleInput,
 * AddInput and RemoveInput. IsSelected, GetSelectionAt and selectedIndices read the selection
 * back, and onSelectionChange tells listeners it changed.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
	 
	public interface IBoost
	{
		event System.Action onSelectionChange;

		IDictionary<BoostType, BoostInfo> info { set; }
		/// <summary>
		/// An IEnumerator, not an IEnumerable, so callers get a single forward cursor and cannot
		/// use foreach on it directly.
		/// </summary>
		IEnumerator<int> selectedIndices { get; }
		bool isInputComplete { get; }
		BoostInfo currentInfo { get; }
		BoostType type { get; }
		Entity item { get; set; }

		void Activate(BoostType type);
		void HandleInput(int index);
		void AddInput(int index);
		void RemoveInput(int index);
		bool IsSelected(int index);
		void AcceptAction();
		int GetSelectionAt(int index);
		void Reset();
	}
}
