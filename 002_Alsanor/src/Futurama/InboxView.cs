/*
 * Inbox screen view holding a title, an empty-state panel with a status text and optional Facebook
 * login button, and the scroll list of grouped requests. Row selections from the scroll list are
 * raised again as onItemSelected.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class InboxView : MediatableView, IInboxView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI statusLabel;
        public Button facebookLoginButton;
        public GameObject centerPanel;
        public InboxScrollView scrollView;
        public event Action<List<string>, string> onItemSelected = delegate { };

        public string titleText
        {
            set
            {
                titleLabel.text = value;
            }
        }

        public string statusText
        {
            set
            {
                statusLabel.text = value;
            }
        }

        protected override void Start()
        {
            base.Start();
            // The subscription is made in Start, so selections raised before Start are not
            // forwarded.
            scrollView.onSelected += OnMessageSelected;
        }

        private void OnMessageSelected(List<string> ids, string type)
        {
            onItemSelected.Invoke(ids, type);
        }

        public void RefreshMessages(List<GroupedRequestsViewData> viewData)
        {
            // Each call replaces the list data and rebuilds every cell.
            scrollView.Init(viewData);
        }

        /// <summary>
        /// Shows the empty-state panel with the given text and shows the login button only when
        /// asked.
        /// </summary>
        public void ShowEmptyMessage(string statusText, bool showFacebookLogin)
        {
            centerPanel.SetActive(true);
            this.statusText = statusText;
            facebookLoginButton.gameObject.SetActive(showFacebookLogin);
        }

        public void HideEmptyMessage()
        {
            centerPanel.SetActive(false);
        }
    }
}
