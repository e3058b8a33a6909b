// Stand-in for Tacticsoft table views: they ask their data source for the row count, sizes and the cells of the rows in view, reusing cells that left it.
using System.Collections.Generic;
using UnityEngine;

namespace Tacticsoft
{
	public class TableViewCell : MonoBehaviour
	{
		/// <summary>
		/// Cells of one identifier are reused for each other: by default the class name.
		/// </summary>
		public virtual string reuseIdentifier
		{
			get { return GetType().Name; }
		}
	}

	/// <summary>
	/// Rows laid out one after another along the scroll axis. The rows in view (those meeting the view's length
	/// from the scroll position; all of them while the view has no size) have a cell, child of the table; a cell
	/// leaving the view is deactivated and kept for GetReusableCell.
	/// </summary>
	public abstract class TableViewBase : MonoBehaviour
	{
		ITableViewDataSource _dataSource;
		bool _requiresReload;
		float _scroll;
		readonly List<float> _rowStarts = new List<float>();
		readonly List<float> _rowSizes = new List<float>();
		readonly Dictionary<int, TableViewCell> _visibleCells = new Dictionary<int, TableViewCell>();
		readonly Dictionary<string, Stack<TableViewCell>> _reusableCells = new Dictionary<string, Stack<TableViewCell>>();

		/// <summary>
		/// Rows run along y (vertical) or x.
		/// </summary>
		internal abstract bool vertical { get; }

		/// <summary>
		/// Setting it reloads the table on the next frame.
		/// </summary>
		public ITableViewDataSource dataSource
		{
			set
			{
				_dataSource = value;
				_requiresReload = true;
			}
		}

		float viewWidth
		{
			get { return transform is RectTransform rt ? rt.rect.width : 0; }
		}

		float viewHeight
		{
			get { return transform is RectTransform rt ? rt.rect.height : 0; }
		}

		float viewLength
		{
			get { return vertical ? viewHeight : viewWidth; }
		}

		float contentLength
		{
			get { return _rowStarts.Count == 0 ? 0 : _rowStarts[_rowStarts.Count - 1] + _rowSizes[_rowSizes.Count - 1]; }
		}

		public float TableContentWidth
		{
			get { return vertical ? viewWidth : contentLength; }
		}

		public float TableContentHeight
		{
			get { return vertical ? contentLength : viewHeight; }
		}

		/// <summary>
		/// The scroll position along the table's axis, kept within the content.
		/// </summary>
		public float scrollY
		{
			get { return _scroll; }
			set
			{
				_scroll = Mathf.Clamp(value, 0, Mathf.Max(0, contentLength - viewLength));
				RefreshVisibleRows();
			}
		}

		/// <summary>
		/// Where a row starts (above) or ends.
		/// </summary>
		public float GetScrollYForRow(int row, bool above)
		{
			return above ? _rowStarts[row] : _rowStarts[row] + _rowSizes[row];
		}

		/// <summary>
		/// A cell of that identifier that left the view, or null.
		/// </summary>
		public TableViewCell GetReusableCell(string reuseIdentifier)
		{
			Stack<TableViewCell> cells;
			return _reusableCells.TryGetValue(reuseIdentifier, out cells) && cells.Count > 0 ? cells.Pop() : null;
		}

		/// <summary>
		/// Asks the data source again for the rows, their sizes and the cells in view.
		/// </summary>
		public void ReloadData()
		{
			_requiresReload = false;
			foreach (int row in new List<int>(_visibleCells.Keys))
			{
				HideRow(row);
			}
			_rowStarts.Clear();
			_rowSizes.Clear();
			int count = _dataSource == null ? 0 : _dataSource.GetNumberOfCellsForTableView(this);
			float start = 0;
			for (int i = 0; i < count; i++)
			{
				Vector2 size = _dataSource.GetSizeForCellInTableView(this, i);
				_rowStarts.Add(start);
				_rowSizes.Add(vertical ? size.y : size.x);
				start += _rowSizes[i];
			}
			scrollY = _scroll;
		}

		void Update()
		{
			if (_requiresReload)
			{
				ReloadData();
			}
		}

		void RefreshVisibleRows()
		{
			float from = _scroll;
			float to = viewLength > 0 ? _scroll + viewLength : float.MaxValue;
			for (int row = 0; row < _rowStarts.Count; row++)
			{
				bool inView = _rowStarts[row] < to && _rowStarts[row] + _rowSizes[row] >= from;
				if (!inView && _visibleCells.ContainsKey(row))
				{
					HideRow(row);
				}
				else if (inView && !_visibleCells.ContainsKey(row))
				{
					TableViewCell cell = _dataSource.GetCellForIndexInTableView(this, row);
					cell.transform.SetParent(transform, false);
					cell.gameObject.SetActive(true);
					_visibleCells[row] = cell;
				}
			}
		}

		void HideRow(int row)
		{
			TableViewCell cell = _visibleCells[row];
			_visibleCells.Remove(row);
			cell.gameObject.SetActive(false);
			Stack<TableViewCell> cells;
			if (!_reusableCells.TryGetValue(cell.reuseIdentifier, out cells))
			{
				_reusableCells[cell.reuseIdentifier] = cells = new Stack<TableViewCell>();
			}
			cells.Push(cell);
		}
	}

	public class VerticalTableView : TableViewBase
	{
		internal override bool vertical
		{
			get { return true; }
		}
	}

	public class HorizontalTableView : TableViewBase
	{
		internal override bool vertical
		{
			get { return false; }
		}
	}
}
