using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	/// <summary>
	/// One property of a board layer as a grid of chars, one char per cell. x is the column and y
	/// the row; in JSON the grid is a list of row strings, the first string being row 0.
	/// </summary>
	public class LevelMatrix
	{
		/// <summary>
		/// Written into cells that a short or missing row string leaves open.
		/// </summary>
		private const char EMPTY = '-';

		private readonly char[,] _cells;

		public LevelMatrix(int width, int height, char value)
		{
			_cells = new char[width, height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					_cells[x, y] = value;
				}
			}
		}

		public LevelMatrix(LevelMatrix copyFrom)
		{
			_cells = (char[,]) copyFrom._cells.Clone();
		}

		/// <summary>
		/// Reads the row strings of rows; extra rows and chars beyond width or height are dropped.
		/// </summary>
		public LevelMatrix(JSONNode rows, int width, int height) : this(width, height, EMPTY)
		{
			var list = rows.AsCollection();
			for (int y = 0; y < height && y < list.Count; y++)
			{
				var row = list[y].AsString(string.Empty);
				for (int x = 0; x < width && x < row.Length; x++)
				{
					_cells[x, y] = row[x];
				}
			}
		}

		private int width { get { return _cells.GetLength(0); } }
		private int height { get { return _cells.GetLength(1); } }

		public char Get(int x, int y)
		{
			return _cells[x, y];
		}

		public void Set(int x, int y, char value)
		{
			_cells[x, y] = value;
		}

		/// <summary>
		/// Takes the first char of value; an empty value writes the empty cell char.
		/// </summary>
		public void Set(int x, int y, string value)
		{
			_cells[x, y] = string.IsNullOrEmpty(value) ? EMPTY : value[0];
		}

		/// <summary>
		/// True when both grids have the same size and the same char in every cell.
		/// </summary>
		public bool Equals(LevelMatrix other)
		{
			if (ReferenceEquals(other, null) || other.width != width || other.height != height)
			{
				return false;
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					if (_cells[x, y] != other._cells[x, y])
					{
						return false;
					}
				}
			}

			return true;
		}

		public List<string> Serialize()
		{
			var rows = new List<string>();
			for (int y = 0; y < height; y++)
			{
				var row = new char[width];
				for (int x = 0; x < width; x++)
				{
					row[x] = _cells[x, y];
				}

				rows.Add(new string(row));
			}

			return rows;
		}
	}
}
