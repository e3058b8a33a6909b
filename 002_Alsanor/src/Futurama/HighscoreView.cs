/*
 * Acts as the data source for a horizontal table of highscore rows. The mediator stores a sorted
 * list with SetScores and Refresh reloads the table, which then asks back for the count, size and
 * cell for each index. Cells are pooled, their sprites are resolved at display time, and row
 * clicks are forwarded through onItemClicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;
using Alsanor.Strange.Mediators;
using TMPro;

namespace Alsanor.Futurama {
	public class HighscoreView : MediatableView, ITableViewDataSource, IHighscoreView {
		public HighscoreItemView itemViewPrefab;
		public HorizontalTableView tableView;
		public SpriteLibrary fakeFriendsImageLibrary;

		List<HighscoreItemData> _itemData;
		ImageCachingService _imageCachingService;

		public string thousandsSeparator { private get; 
			set; }
		
		public event Action<string> onItemClicked;

		protected override void Awake() {
			base.Awake();
			tableView.dataSource = this;
			// Needs an object tagged "Services" that carries ImageCachingService to be in the
			// scene when this view wakes.
			_imageCachingService = GameObject.FindGameObjectWithTag("Services").GetComponent<ImageCachingService>();
		}

		public void SetScores(List<HighscoreItemData> scores, int centerOnIndex) {
			_itemData = scores;
		}

		/// <summary>
		/// Empty or missing data leaves the table as it was rather than reloading it.
		/// </summary>
		public void Refresh() {
			if (_itemData != null && _itemData.Count > 0) {
				tableView.ReloadData();
			}
		}

		public int GetNumberOfCellsForTableView(TableViewBase tableView)
		{
			return _itemData == null ? 0 : _itemData.Count;
		}

		public Vector2 GetSizeForCellInTableView(TableViewBase tableView, int index)
		{
			// Every cell is as wide as the prefab and as tall as the table content.
			return new Vector2((itemViewPrefab.transform as RectTransform).rect.width, tableView.TableContentHeight);
		}
		
		/// <summary>
		/// Reused cells already carry the onClick handler from when they were instantiated, so it
		/// is added only to new cells. An index past the end of the list logs a warning and returns
		/// the cell without Init, so it keeps its previous content.
		/// </summary>
		public TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index)
		{
			var cell = tableView.GetReusableCell(itemViewPrefab.reuseIdentifier) as HighscoreItemView;
			if (cell == null)
			{
				cell = Instantiate<HighscoreItemView>(itemViewPrefab);
				cell.onClick += OnItemClicked;
			}
			
			if (index < _itemData.Count) {
				HighscoreItemData data = _itemData[index];
				data.sprite = GetPicture(data.spriteId);
				cell.Init(data, thousandsSeparator);
			}
			else {
				Log.Warning("HIGHSCORE VIEW : REQUEST CELL INDEX OUT OF RANGE "+ index);
			}

			return cell;
		}
		
		public void TableViewCellVisibilityChanged(int row, bool isVisible)
		{
			if(isVisible)
			{
			}
		}
		
		/// <summary>
		/// Lookup order is the cached image, then the optional fake-friends library by the same id,
		/// then the fallback picture if both miss.
		/// </summary>
		Sprite GetPicture(string id) {
			var sprite = _imageCachingService.GetFallbackPicture();
			if (_imageCachingService.HasImage(id)) {
				sprite = _imageCachingService.GetImage(id);
			} else if (fakeFriendsImageLibrary != null) {
				var imageFromLibrary = fakeFriendsImageLibrary.GetSpriteByName(id);
				sprite = imageFromLibrary ?? sprite;
			}

			return sprite;
		}

		public void OnItemClicked(string id) {
			if (onItemClicked != null) {
				onItemClicked(id);
			}
		}

		protected override void OnDestroy() {
			itemViewPrefab = null;
			base.OnDestroy();
		}
	}
}
