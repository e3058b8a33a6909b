/*
 * Scroll list of inbox rows built from GroupedRequestsViewData. Init stores the data and rebuilds
 * the list; the NumberOfCells and UpdateCell overrides supply the row count and fill each
 * MessageView with text, icons, portraits, badges and the group's request ids. Each cell points
 * back here as its event target, so a row press arrives at OnListItemSelected and is raised as
 * onSelected with the ids and type. Icons and button backgrounds are chosen by substrings of the
 * type string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class InboxScrollView : UIList<MessageView>, InboxScrollViewSelectionTarget
    {
        /// <summary>
        /// GetTypeSprite reads indices 0 to 3 and GetButtonBackground reads 0 and 1, with index 0
        /// as the default in both.
        /// </summary>
        public Sprite[] typeIcons;
        public Sprite[] buttonBackgrounds;
        /// <summary>
        /// Starts with an empty delegate so Invoke works with no subscribers.
        /// </summary>
        public event Action<List<string>, string> onSelected = delegate { };

        private List<GroupedRequestsViewData> _viewData;
        private ImageCachingService _imageCachingService;

        private void Awake()
        {
            // Needs a GameObject tagged "Services" that carries an ImageCachingService component.
            _imageCachingService = GameObject.FindGameObjectWithTag("Services")
                .GetComponent<ImageCachingService>();
        }

        public void Init(List<GroupedRequestsViewData> data)
        {
            _viewData = data;
            OnCreateList();
        }

        public void OnCreateList()
        {
            ClearAllCells();
            Refresh();
        }

        public void OnListItemSelected(List<string> ids, string type)
        {
            onSelected.Invoke(ids, type);
        }

        public override int NumberOfCells()
        {
            // Depends on Init having set _viewData first.
            return _viewData.Count;
        }

        public override void UpdateCell(int index, MessageView cell)
        {
            GroupedRequestsViewData data = _viewData[index];
            cell.description.text = data.description;
            cell.buttonLabel.text = data.buttonLabel;
            cell.buttonImage.sprite = GetButtonBackground(data.type);
            cell.type = data.type;
            cell.eventTarget = this;
            cell.typeIcon.sprite = GetTypeSprite(data.type);

            // Every request id is collected, including requests beyond the number of portrait
            // slots.
            var ids = new List<string>();
            var imageSet = false;
            var usedPortraits = 0;
            for (var i = 0; i < data.requests.Count; i++)
            {
                GroupedRequestsViewData.Request request = data.requests[i];
                ids.Add(request.id);

                // With 7 requests and 5 portraits, all 7 ids are added but only the first 5
                // portraits and badges are set.
                if (i >= cell.portraits.Length) continue;

                if (!string.IsNullOrEmpty(request.userPictureId))
                {
                    cell.portraits[i].sprite = _imageCachingService.GetImage(request.userPictureId);
                    cell.portraits[i].gameObject.SetActive(true);
                    imageSet = true;
                }
                else
                {
                    cell.portraits[i].gameObject.SetActive(false);
                }
                // Badges share the portrait index, so badges needs at least as many entries as the
                // portraits that get used.
                cell.badges[i].SetHardMode(request.hardMode);
                usedPortraits++;
            }

            // Hides slots left over from an earlier use of the cell; with 2 requests and 5
            // portraits, slots 2 to 4 are hidden.
            for (var i = usedPortraits; i < cell.portraits.Length; i++)
            {
                cell.portraits[i].gameObject.SetActive(false);
            }
            // The grandparent of the first portrait, which holds the portrait group, is shown only
            // if some request had a picture; cells need at least one portrait.
            cell.portraits[0].transform.parent.parent.gameObject.SetActive(imageSet);
            cell.ids = ids;
        }

        /// <summary>
        /// Only "fb_" types get a specific icon, e.g. "fb_send_lives" gives index 1; any other type
        /// gets index 0, and the first matching check wins.
        /// </summary>
        private Sprite GetTypeSprite(string type)
        {
            Sprite sprite = typeIcons[0];
            if (type.Contains("fb_"))
            {
                if (type.Contains("send_lives"))
                {
                    sprite = typeIcons[1];
                }
                else if (type.Contains("ask_for_lives"))
                {
                    sprite = typeIcons[2];
                }
                else if (type.Contains("invite_accept"))
                {
                    sprite = typeIcons[3];
                }
            }
            return sprite;
        }

        private Sprite GetButtonBackground(string type)
        {
            Sprite background = buttonBackgrounds[0];
            // Only Facebook "ask_for_lives" rows get the second background.
            if (type.Contains("fb_") && type.Contains("ask_for_lives"))
            {
                background = buttonBackgrounds[1];
            }
            return background;
        }
    }
}
