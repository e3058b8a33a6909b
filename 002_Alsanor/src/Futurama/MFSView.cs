/*
 * Shows a scrollable list of selectable friends with a select-all toggle, two tabs and an invite
 * info panel, and raises onSend, onClose and onSwitchTab for its mediator. The text setters write
 * straight into labels. The friends list must be assigned before Refresh, which builds one
 * MFSViewData per friend, including its cached portrait, and passes them to the scroll view. The
 * _selectAll flag is shared: Refresh sets it to true so every row starts selected, OnSelectAll
 * flips it across all rows, and OnListItemSelected works it out again from the rows.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

namespace Alsanor.Futurama {
    public class MFSView : WireableView, IMFSView {
        private const int SPACING = 16;

        public const string ALL_TAB = "all";
        public const string PLAYING_TAB = "playing";

        public MFSScrollView scrollView;
        public MFSFriendView friendViewPrefab;

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI finishLabel;
        public TextMeshProUGUI selectAllLabel;
        public TextMeshProUGUI allFriendsLabel;
        public TextMeshProUGUI futuramaFriendsLabel;
        public TextMeshProUGUI inviteInfoLabel;
        public TextMeshProUGUI emptyLabel;

        public Image selectAllCheckmark;
        public GameObject tabsPanel;
        public GameObject inviteInfoPanel;
        public GameObject emptyInfoPanel;

        public Image allFriendsTab;
        public Image playingFriendsTab;

        /// <summary>
        /// The handlers start as no-op delegates, so invoking them with no subscribers does not
        /// throw, and removing every subscriber leaves the no-op in place.
        /// </summary>
        private Action<List<string>> sendHandler = (List<string> a) => { return; };
        public event Action<List<string>> onSend {
            // Subscriptions are added and removed under a lock on the view instance.
            add { lock(this) { sendHandler += value; } }
            remove { lock(this) { sendHandler -= value; } }
        }

        private Action closeHandler = () => { return; };
        public event Action onClose {
            add { lock(this) { closeHandler += value; } }
            remove { lock(this) { closeHandler -= value; } }
        }

        private Action<string> switchTabHandler = (tab) => { return; };
        public event Action<string> onSwitchTab {
            add { lock(this) { switchTabHandler += value; } }
            remove { lock(this) { switchTabHandler -= value; } }
        }

        public string titleText {
            set { titleLabel.text = (value); }
        }
        public string askText {
            set { finishLabel.text = (value); }
        }
        public string selectAllText {
            set { selectAllLabel.text = (value); }
        }
        public string allFriendsText {
            set { allFriendsLabel.text = value; }
        }
        public string futuramaFriendsText {
            set { futuramaFriendsLabel.text = value; }
        }
        public string inviteInfoText {
            set {
                inviteInfoLabel.text = (value);
                // The label is hidden when the text is null or empty.
                inviteInfoLabel.gameObject.SetActive(!string.IsNullOrEmpty(value));
            }
        }
        public string emptyText {
            set { emptyLabel.text = value; }
        }

        public bool showInviteInfo {
            set {
                // The tabs and the invite panel are never shown together: true shows only the
                // invite panel, false only the tabs.
                tabsPanel.SetActive(!value);
                inviteInfoPanel.SetActive(value);
            }
        }

        /// <summary>
        /// Only ShowList reads this list, so it must be set before Refresh; a null list throws at
        /// friends.Count.
        /// </summary>
        public List<FacebookUser> friends { private get; set; }

        private bool _selectAll;
        private ImageCachingService _imageCachingService;

        void Awake() {
            // Finds the object tagged "Services" and takes its ImageCachingService, which ShowList
            // needs for portraits.
            _imageCachingService = GameObject.FindGameObjectWithTag("Services").GetComponent<ImageCachingService>();
        }

        void OnEnable() {
            // The OnEnable and OnDisable pair keeps exactly one subscription while the view is
            // active.
            scrollView.onListItemSelected += OnListItemSelected;
        }

        void OnDisable() {
            scrollView.onListItemSelected -= OnListItemSelected;
        }

        /// <summary>
        /// The select-all checkmark shows only when every row is selected; with three rows and one
        /// unselected it is hidden, and with no rows it is shown.
        /// </summary>
        void OnListItemSelected() {
            _selectAll = true;
            foreach(var item in scrollView.viewData) {
                if(!item.selected) {
                    _selectAll = false;
                    break;
                }
            }
            selectAllCheckmark.gameObject.SetActive(_selectAll);
        }

        public void SetTab(string tab) {
            // The image is enabled on the tab that is not current; SetTab("all") disables
            // allFriendsTab and enables playingFriendsTab, and an unknown value enables both.
            allFriendsTab.enabled = tab != ALL_TAB;
            playingFriendsTab.enabled = tab != PLAYING_TAB;
        }

        public override void Refresh() {
            // Resetting the flag to true before ShowList makes every rebuilt row start selected.
            _selectAll = true;

            ShowList();
            selectAllCheckmark.gameObject.SetActive(_selectAll);
        }

        private void ShowList() {
            var data = new List<MFSViewData>();
            for(int i = 0, max = friends.Count; i < max; i++) {
                var friend = friends[i];

                // The portrait comes from the image cache, keyed by the friend's imageId.
                Sprite portrait = _imageCachingService.GetImage(friend.imageId);
                var item = new MFSViewData {
                    index = i,
                    fbID = friend.facebookId,
                    name = friend.name,
                    hardMode = friend.levelProgress.hardMode,
                    portrait = portrait,
                    selected = _selectAll,
                };
                data.Add(item);
            }
            scrollView.Init(data);
            // The empty-info panel shows only when the friend list has no entries.
            emptyInfoPanel.SetActive(data.Count == 0);
        }

        public void OnClose() {
            closeHandler();
        }

        public void OnShowTabAll() {
            // The tab buttons only report the tab; the mediator stores it and refreshes the list.
            switchTabHandler(ALL_TAB);
        }

        public void OnShowTabPlaying() {
            switchTabHandler(PLAYING_TAB);
        }

        public void OnSelectAll() {
            // Flips the flag and applies it to every row, then redraws the rows through
            // scrollView.Refresh.
            _selectAll = !_selectAll;
            foreach(var item in scrollView.viewData) {
                item.selected = _selectAll;
            }
            scrollView.Refresh();
            selectAllCheckmark.gameObject.SetActive(_selectAll);
        }

        public void OnSend() {
            // Collects the ids of selected rows in list order; the handler is called even when the
            // list is empty.
            var selectedFriends = new List<string>();
            foreach(var item in scrollView.viewData) {
                if(item.selected) {
                    selectedFriends.Add(item.fbID);
                }
            }
            sendHandler(selectedFriends);
        }
    }
}
