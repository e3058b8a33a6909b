/*
 * Shows a list of collections in a recycling vertical table and relays user actions through public
 * events. SetCollections stores the row data, detaches handlers from the cells made so far,
 * switches on the matching tab and reloads the table. The table then calls back the three data
 * source methods to count, size and fill rows. New cells come from the prefab and are tracked in
 * _collectionsInTable so their handlers can be detached later. Every event starts with an empty
 * handler, so it can be invoked without a null check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Tacticsoft;
using UnityEngine;

namespace Alsanor.Futurama
{
  public class CollectionsView : WireableView, ITableViewDataSource, ICollectionsView
  {
    /// <summary>
    /// Row data indexed by table row; SetCollections replaces the whole list.
    /// </summary>
    private List<CollectionViewData> _collections = new List<CollectionViewData> ();
    /// <summary>
    /// Every cell this view has instantiated; entries are cleared but never removed from the list.
    /// </summary>
    private List<CollectionOverview> _collectionsInTable = new List<CollectionOverview> ();

    public GameObject buttonPanelContainer;
    public TextMeshProUGUI amountCardsToClaimLabel;
    public GameObject addCardsButtonContainer;

    public CollectionOverview collectionOverviewPrefab;
    public Transform collectionsContainer;
    public VerticalTableView tableView;

    public TextMeshProUGUI titleLabel;
    public TextMeshProUGUI getMoreCardsLabel = null;
    public TextMeshProUGUI getMoreCardsLabel2 = null;
    public TextMeshProUGUI newCardsLabel = null;

    /// <summary>
    /// Holds the pending scroll coroutine so that a newer request can stop it.
    /// </summary>
    private IEnumerator _setScrollPositionNextFrame = null;

    public CollectionsTabToggle[] toggles = null;

    public event Action onClose = () => { };
    public event Action onAddCards = () => { };
    public event Action onClaimCards = () => { };
    public event Action<string> onCollectingReward = (id) => { };
    public event Action<string> onCardPressed = (id) => { };

    /// <summary>
    /// A positive count shows the claim panel and hides the add-cards button; zero or less does the
    /// reverse. For example, 3 puts "3" on the label and shows the panel.
    /// </summary>
    public int amountCardsToClaim
    {
      set
      {
        bool hasTasks = value > 0;
        amountCardsToClaimLabel.text = value.ToString ();
        buttonPanelContainer.SetActive (hasTasks);
        addCardsButtonContainer.SetActive (!hasTasks);
      }
    }

    public string titleText
    {
      set
      {
        titleLabel.text = value;
      }
    }

    public string getMoreCardsText
    {
      set
      {
        getMoreCardsLabel.text = value;
        getMoreCardsLabel2.text = value;
      }
    }

    public string newCardsText
    {
      set
      {
        newCardsLabel.text = value;
      }
    }

    public float scrollPosition
    {
      get
      {
        return (tableView == null) ? 0 : tableView.scrollY;
      }
      set
      {
        if (tableView != null)
        {
          tableView.scrollY = value;
        }
      }
    }

    public event Action<string> onTabPressed = (tabName) => { };

    void Awake ()
    {
      tableView.dataSource = this;
    }

    void OnEnable ()
    {
      foreach (var toggle in toggles)
      {
        // The name is read when the view is enabled, so a later rename of the tab is not reported
        // until the next enable.
        var name = toggle.tabName;
        toggle.toggle.onValueChanged.AddListener ((isOn) =>
        {
          // Only a toggle turning on raises onTabPressed, so a toggle switched off by its
          // neighbour stays silent.
          if (isOn)
          {
            onTabPressed.Invoke (name);
          }
        });
      }
    }

    void OnDisable ()
    {
      foreach (var toggle in toggles)
      {
        // Removes the runtime listeners, so re-enabling does not stack a second listener per
        // toggle.
        toggle.toggle.onValueChanged.RemoveAllListeners ();
      }
    }

    public int GetNumberOfCellsForTableView (TableViewBase tableView)
    {
      // A null list yields zero rows.
      return (_collections != null) ? _collections.Count : 0;
    }

    public Vector2 GetSizeForCellInTableView (TableViewBase tableView, int index)
    {
      // Every row has the same height, the prefab's LayoutElement minHeight, and the full content
      // width.
      return new Vector2 (tableView.TableContentWidth, collectionOverviewPrefab.GetComponent<UnityEngine.UI.LayoutElement> ().minHeight);
    }

    public TableViewCell GetCellForIndexInTableView (TableViewBase tableView, int index)
    {
      // Returns null when no spare cell exists or when the reused cell is not a
      // CollectionOverview.
      CollectionOverview collectionOverviewGo = tableView.GetReusableCell (collectionOverviewPrefab.reuseIdentifier) as CollectionOverview;

      if (collectionOverviewGo == null)
      {
        collectionOverviewGo = Instantiate (collectionOverviewPrefab);
        collectionOverviewGo.onCollectReward += OnCollectingReward;
        collectionOverviewGo.onCardPressed += OnCardPressed;

        // Tracking the cell lets ClearCollectionsInTable and OnDestroy detach its handlers.
        _collectionsInTable.Add (collectionOverviewGo);
      }

      if (index < _collections.Count)
      {
        CollectionViewData data = _collections[index];
        // Handlers are removed and added again here, so each cell keeps a single subscription
        // however often it is bound.
        collectionOverviewGo.Init (data, false);
        collectionOverviewGo.onCollectReward -= OnCollectingReward;
        collectionOverviewGo.onCardPressed -= OnCardPressed;
        collectionOverviewGo.onCollectReward += OnCollectingReward;
        collectionOverviewGo.onCardPressed += OnCardPressed;
      }
      else
      {
        // The cell is still returned, left with whatever data it last held.
        Log.Warning("COLLECTIONS VIEW : REQUEST CELL INDEX OUT OF RANGE " + index);
      }
      return collectionOverviewGo;
    }

    public float GetScrollPosition (int row, bool includeOffset = true)
    {
      // Math.Min(row, 1) is 1 for any positive row, so the offset is a fixed 1.3 row heights. With
      // minHeight 100 and row 4, the result is the row's scroll Y minus 130. Row 0, or
      // includeOffset false, gets no offset.
      return tableView.GetScrollYForRow (row, true) -
      ((!includeOffset || row <= 0) ? 0f : collectionOverviewPrefab.GetComponent<UnityEngine.UI.LayoutElement> ().minHeight * (Math.Min (row, 1) + 0.3f));
    }

    public void SetScrollPositionNextFrame (float scrollPos)
    {
      if (_setScrollPositionNextFrame != null)
      {
        StopCoroutine (_setScrollPositionNextFrame);
      }
      _setScrollPositionNextFrame = DoSetScrollPositionNextFrame (scrollPos);
      StartCoroutine (_setScrollPositionNextFrame);
    }

    public void SetTabNotificationCount (string tabName, int count)
    {
      for (int i = 0; i < toggles.Length; i++)
      {
        var toggle = toggles[i];
        if (toggle.tabName == tabName)
        {
          toggle.UpdateNotificationCount (count);
          break;
        }
      }
    }

    private IEnumerator DoSetScrollPositionNextFrame (float pos)
    {
      // The position is applied at the end of the current frame, not at once.
      yield return new WaitForEndOfFrame ();
      scrollPosition = pos;
    }

    public void SetCollections (List<CollectionViewData> collections, string tabName)
    {
      // Detaches handlers from the old cells first; cells bound again by
      // GetCellForIndexInTableView subscribe anew.
      ClearCollectionsInTable ();
      _collections = collections;
      foreach (var toggle in toggles)
      {
        if (toggle.tabName == tabName)
        {
          // Turning a toggle on here can raise onTabPressed through the OnEnable listener.
          toggle.toggle.isOn = true;
        }
      }
      tableView.ReloadData ();
    }

    public void OnClose ()
    {
      // Button callbacks like this one only forward to the matching event.
      onClose ();
    }

    public void OnCollectingReward (string id)
    {
      onCollectingReward (id);
    }

    public void OnCardPressed (string id)
    {
      onCardPressed (id);
    }

    public void OnAddCards ()
    {
      onAddCards ();
    }

    public void OnClaimCards ()
    {
      onClaimCards ();
    }

    void OnDestroy ()
    {
      collectionOverviewPrefab = null;
      // Detaches this view's handlers from every tracked cell so the cells hold no references to
      // it.
      ClearCollectionsInTable ();
    }

    private void ClearCollectionsInTable ()
    {
      foreach (var item in _collectionsInTable)
      {
        item.onCardPressed -= OnCardPressed;
        item.onCollectReward -= OnCollectingReward;
        // Clear is called after detaching, so the cell's own teardown cannot raise events back
        // into this view.
        item.Clear ();
      }
    }
  }
}
