/*
 * Scrolling friend list whose rows are MFSFriendView cells filled from a shared MFSViewData list.
 * A row tap flips that item's selected flag, raises onListItemSelected and redraws the cells, so
 * checkmarks always follow the data.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace Alsanor.Futurama
{
    public class MFSScrollView : UIList<MFSFriendView>, IListSelectionTarget
    {
        /// <summary>
        /// Starts with an empty handler so raising it never needs a null check.
        /// </summary>
        public event Action onListItemSelected = delegate { };

        private List<MFSViewData> _viewData;

        public List<MFSViewData> viewData
        {
            get
            {
                return _viewData;
            }
        }

        public void OnListItemSelected(int index)
        {
            // Toggles the flag in the shared data list, which the caller also sees through
            // viewData.
            _viewData[index].selected = !_viewData[index].selected;
            onListItemSelected();

            Refresh();
        }

        /// <summary>
        /// Keeps the caller's list rather than a copy and rebuilds every cell from it.
        /// </summary>
        public void Init(List<MFSViewData> data)
        {
            _viewData = data;
            ClearAllCells();
            Refresh();
        }

        public override int NumberOfCells()
        {
            // Requires Init first; after OnDisable the data is null again.
            return _viewData.Count;
        }

        public override void UpdateCell(int index, MFSFriendView cell)
        {
            cell.index = index;
            cell.Init(_viewData[index].name, _viewData[index].hardMode);
            cell.portrait = _viewData[index].portrait;
            cell.selected = _viewData[index].selected;
            // Points the cell's tap events back at this list.
            cell.eventTarget = gameObject;
        }

        void OnDisable()
        {
            // Drops the data on disable, so the list must be given data by Init again before it is
            // refreshed.
            _viewData = null;
            ClearAllCells();
        }
    }
}
