using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Simple list of cells made from a prefab: Refresh keeps as many cells as NumberOfCells asks
	/// for and lets the subclass fill each one.
	/// </summary>
	public abstract class UIList<T> : MonoBehaviour where T : Component
	{
		public T cellPrefab;
		public Transform container;

		private readonly List<T> _cells = new List<T>();

		public abstract int NumberOfCells();

		public abstract void UpdateCell(int index, T cell);

		public void Refresh()
		{
			int count = NumberOfCells();
			while (_cells.Count < count)
			{
				var cell = Instantiate(cellPrefab);
				cell.transform.SetParent(container != null ? container : transform);
				cell.gameObject.SetActive(true);
				_cells.Add(cell);
			}
			while (_cells.Count > count)
			{
				Destroy(_cells[_cells.Count - 1].gameObject);
				_cells.RemoveAt(_cells.Count - 1);
			}
			for (int i = 0; i < count; i++)
			{
				UpdateCell(i, _cells[i]);
			}
		}

		public void ClearAllCells()
		{
			_cells.ForEach(cell => Destroy(cell.gameObject));
			_cells.Clear();
		}
	}
}
