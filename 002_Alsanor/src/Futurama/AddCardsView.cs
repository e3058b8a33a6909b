using System;
using System.Collections.Generic;
using Tacticsoft;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The card shop: a vertical table of this period's card offers followed by the card packs.
	/// The table asks this view for its rows and cells, and the cells' buy buttons are forwarded as
	/// events to the mediator.
	/// </summary>
	public class AddCardsView : WireableView, ITableViewDataSource, IAddCardsView
	{
		private List<AddCardsMediator.CardPack> _cardPacks = new List<AddCardsMediator.CardPack>();
		private List<AddCardsMediator.CardOfferData> _cardOffers = new List<AddCardsMediator.CardOfferData>();

		public CardOfferView cardOfferPrefab;
		public CardPackView cardPackPrefab;
		public VerticalTableView tableView;
		public TextMeshProUGUI titleLabel;

		public event Action onClose = () => { };
		public event Action<string> onBuyCardPackClicked = (packId) => { };
		public event Action<string, int> onBuyCardClicked = (cardId, price) => { };

		public string titleText
		{
			set
			{
				titleLabel.text = value;
			}
		}

		void Awake()
		{
			tableView.dataSource = this;
		}

		public void SetCardData(List<AddCardsMediator.CardPack> cardPacks, List<AddCardsMediator.CardOfferData> cardOfferData)
		{
			_cardPacks = cardPacks;
			_cardOffers = cardOfferData;
			tableView.ReloadData();
		}

		public int GetNumberOfCellsForTableView(TableViewBase tableView)
		{
			return _cardOffers.Count + _cardPacks.Count;
		}

		public Vector2 GetSizeForCellInTableView(TableViewBase tableView, int index)
		{
			TableViewCell prefab = index < _cardOffers.Count ? (TableViewCell)cardOfferPrefab : cardPackPrefab;
			return new Vector2(tableView.TableContentWidth, (prefab.transform as RectTransform).rect.height);
		}

		/// <summary>
		/// The offers take the first rows, the packs the rows after them. Handlers are subscribed
		/// only when a cell is first created; reused cells already carry them.
		/// </summary>
		public TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index)
		{
			if (index < _cardOffers.Count)
			{
				var offerCell = tableView.GetReusableCell(cardOfferPrefab.reuseIdentifier) as CardOfferView;
				if (offerCell == null)
				{
					offerCell = Instantiate<CardOfferView>(cardOfferPrefab);
					offerCell.onBuyCardClicked += OnBuyCardClicked;
				}
				offerCell.Init(_cardOffers[index]);
				return offerCell;
			}

			var packCell = tableView.GetReusableCell(cardPackPrefab.reuseIdentifier) as CardPackView;
			if (packCell == null)
			{
				packCell = Instantiate<CardPackView>(cardPackPrefab);
				packCell.onBuyClicked += OnBuyCardPackClicked;
			}
			packCell.Init(_cardPacks[index - _cardOffers.Count]);
			return packCell;
		}

		public void OnClose()
		{
			onClose();
		}

		private void OnBuyCardPackClicked(string packId)
		{
			onBuyCardPackClicked(packId);
		}

		private void OnBuyCardClicked(string cardId, int price)
		{
			onBuyCardClicked(cardId, price);
		}
	}
}
