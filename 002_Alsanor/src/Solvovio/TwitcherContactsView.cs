/*
 * Table view data source for the contacts list. Each cell is taken from the table's reuse pool or
 * instantiated from the prefab, then filled from the inherited item data with a sprite looked up
 * by author. Cells are sized to the table width and to the prefab's height for that data. Cell
 * clicks and close and home presses forward to private delegates behind the public events; these
 * start empty, so raising one needs no subscriber.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Solvovio;
using TMPro;

namespace Alsanor.Solvovio
{
public class TwitcherContactsView : TwitcherBaseView, ITableViewDataSource, ITwitcherContactsView
{
	public TwitchContactItemView itemViewPrefab;
    public SpriteLibrary fakeFriendsImageLibrary;

    public event Action<string> onCharacterClicked 
    { 
        add { _onCharacterClicked += value; } 
        remove { _onCharacterClicked -= value; }
    }

    public event Action onClose 
    {
        add { _onClose += value; } 
        remove { _onClose -= value; }
    }

    public event Action onHome 
    {
        add { _onHome += value; } 
        remove { _onHome -= value; }
    }

    public TextMeshProUGUI homeLabel;
    public TextMeshProUGUI contactsLabel;
    
    public string homeText { set { homeLabel.text = value; } }
    public string contactsText { set { contactsLabel.text = value; } }

    private Action<string> _onCharacterClicked = delegate(string a) { };
    private Action _onClose = delegate () { };
    private Action _onHome = delegate () { };

    public override TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index)
	{
		TwitchContactItemView itemView = tableView.GetReusableCell(itemViewPrefab.reuseIdentifier) as TwitchContactItemView;
		if(itemView == null)
		{
			itemView = Instantiate(itemViewPrefab);
			// Only new cells subscribe, so a reused cell keeps its single subscription instead of
			// gaining another.
			itemView.onCharacterClicked += OnCharacterClicked;
		}

		// An index past the data logs a warning and returns the cell without new data.
		if(index < _itemData.Count)
		{
			TwitchViewData viewData = _itemData[index];
            // The sprite is looked up by author every time the cell is requested.
            viewData.characterSprite = fakeFriendsImageLibrary.GetSpriteByName(viewData.author);
			itemView.Init(viewData);
		}
		else
		{
			Log.Warning("TWICHER HOME VIEW : REQUEST CELL INDEX OUT OF RANGE " + index, string.Empty);
		}
			
		return itemView;
	}

	public override Vector2 GetSizeForCellInTableView (TableViewBase tableView, int index)
	{
		TwitchViewData data = _itemData[index];
		return new Vector2(tableView.TableContentWidth, itemViewPrefab.GetHeight(data));
	}

    public void OnCharacterClicked(string character)
    {
        _onCharacterClicked(character);
    }

    new protected void OnDestroy()
    {
        itemViewPrefab = null;
    }

    public void OnClose()
    {
        _onClose();
    }

    public void OnHome()
    {
        _onHome();
    }

    /// <summary>
    /// Explicit interface member that forwards to the inherited SetItems.
    /// </summary>
    void ITwitcherContactsView.SetItems(List<Alsanor.Futurama.TwitchViewData> data)
    {
        SetItems(data);
    }
}
}
