/*
 * The base for twitcher views that list posts in a VerticalTableView. It acts as the table's data
 * source, keeps the current list and reloads the table only when a new list differs from it.
 * Subclasses supply the cell sizes and the cells.
 */
using System.Collections.Generic;
using UnityEngine;
using Tacticsoft;

namespace Alsanor.Solvovio
{
    public class TwitcherBaseView : WireableView, ITableViewDataSource
    {
        public VerticalTableView tableView;
        protected List<TwitchViewData> _itemData;

        private void Awake()
        {
            // The view registers as the data source in Awake, before any reload can ask for cells.
            tableView.dataSource = this;
        }

        public void SetItems(List<TwitchViewData> newItemData)
        {
            bool needRefresh = false;

            // The first call, or a change in length, always reloads. Lists of the same length are
            // compared entry by entry with !=, and the table is reloaded only if some entry
            // differs.
            if(_itemData != null && newItemData.Count == _itemData.Count)
            {
                for(int i = 0; i < newItemData.Count; ++i)
                {
                    if(newItemData[i] != _itemData[i])
                    {
                        needRefresh = true;
                        break;
                    }
                }
            }
            else
            {
                needRefresh = true;
            }

            if (needRefresh) 
            {
                _itemData = newItemData;
                Refresh ();
            }
        }

        public override void Refresh()
        {
            if (_itemData != null && _itemData.Count > 0) 
            {
                tableView.ReloadData ();
            }
        }
            
        public int GetNumberOfCellsForTableView(TableViewBase tableView)
        {
            return _itemData == null ? 0 : _itemData.Count;
        }

        public virtual Vector2 GetSizeForCellInTableView(TableViewBase tableView, int index)
        {
            return Vector2.zero;
        }

        public virtual TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index)
        {
            return null;
        }
            
        public void TableViewCellVisibilityChanged(int row, bool isVisible)
        {}
    }
}
