/*
 * Table view data source: the cell count, a size per index, and a cell per index.
 */
using UnityEngine;

namespace Tacticsoft
{
  public interface ITableViewDataSource
  {
    int GetNumberOfCellsForTableView( TableViewBase tableView );
    Vector2 GetSizeForCellInTableView( TableViewBase tableView, int index );
    TableViewCell GetCellForIndexInTableView( TableViewBase tableView, int index );
  }
}
