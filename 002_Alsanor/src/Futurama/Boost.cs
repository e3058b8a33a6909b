using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The in-game boost being used. Activate picks the boost and dispatches its activation
	/// signal, HandleInput hands a tapped cell to the boost's input signal, the selected cells
	/// are collected until requiredSelections is reached, and AcceptAction dispatches the boost's
	/// accept signal.
	/// </summary>
	public class Boost : IBoost
	{
		private readonly List<int> _selected = new List<int>();
		private IDictionary<BoostType, BoostInfo> _info = new Dictionary<BoostType, BoostInfo>();

		public Boost()
		{
			type = BoostType.None;
		}

		public event System.Action onSelectionChange;

		public IDictionary<BoostType, BoostInfo> info
		{
			set { _info = value ?? new Dictionary<BoostType, BoostInfo>(); }
		}

		public IEnumerator<int> selectedIndices
		{
			get { return new List<int>(_selected).GetEnumerator(); }
		}

		/// <summary>
		/// False while no boost is active.
		/// </summary>
		public bool isInputComplete
		{
			get { return currentInfo != null && _selected.Count >= currentInfo.requiredSelections; }
		}

		public BoostInfo currentInfo { get; private set; }
		public BoostType type { get; private set; }
		/// <summary>
		/// The board entity that carries the events of the boost's effects.
		/// </summary>
		public Entity item { get; set; }

		/// <summary>
		/// A boost without an info entry is logged and not activated.
		/// </summary>
		public void Activate(BoostType type)
		{
			BoostInfo boostInfo;
			if (!_info.TryGetValue(type, out boostInfo))
			{
				Log.Warning("BOOST : NO INFO FOR BOOST " + type);
				return;
			}

			_selected.Clear();
			this.type = type;
			currentInfo = boostInfo;
			NotifySelectionChange();
			if (boostInfo.handleActivation != null)
			{
				boostInfo.handleActivation.Dispatch();
			}
		}

		public void HandleInput(int index)
		{
			if (currentInfo != null && currentInfo.handleInput != null)
			{
				currentInfo.handleInput.Dispatch(index);
			}
		}

		public void AddInput(int index)
		{
			if (!_selected.Contains(index))
			{
				_selected.Add(index);
				NotifySelectionChange();
			}
		}

		public void RemoveInput(int index)
		{
			if (_selected.Remove(index))
			{
				NotifySelectionChange();
			}
		}

		public bool IsSelected(int index)
		{
			return _selected.Contains(index);
		}

		public void AcceptAction()
		{
			if (currentInfo != null && currentInfo.acceptAction != null)
			{
				currentInfo.acceptAction.Dispatch();
			}
		}

		/// <summary>
		/// The index selected in position i of the selection, or -1 when there is none.
		/// </summary>
		public int GetSelectionAt(int i)
		{
			return i >= 0 && i < _selected.Count ? _selected[i] : -1;
		}

		public void Reset()
		{
			_selected.Clear();
			type = BoostType.None;
			currentInfo = null;
			NotifySelectionChange();
		}

		private void NotifySelectionChange()
		{
			if (onSelectionChange != null)
			{
				onSelectionChange();
			}
		}
	}
}
