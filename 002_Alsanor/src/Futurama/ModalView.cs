using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Story dialog shown step by step in speech bubbles. The speaker's bubble is on the left; it
	/// moves to the other side each time the speaker changes. Next goes on, Skip ends the dialog.
	/// </summary>
	public class ModalView : WireableView, IModalView
	{
		public enum ModalDirection
		{
			Left,
			Right
		}

		public class ModalDialogViewData
		{
			public string text;
			public string character;
			public string characterName;
			public string expression;
			public string skin;
		}

		/// <summary>
		/// One bubble for each direction.
		/// </summary>
		public List<ModalDialogDirectionItem> directionItems = new List<ModalDialogDirectionItem>();
		public SpriteLibrary characterLibrary;
		public TextMeshProUGUI skipLabel;

		public event Action onNext = () => { };
		public event Action onRemoveModal = () => { };
		public event Action dialogFinishedAction = () => { };

		private List<ModalDialogViewData> _dialog = new List<ModalDialogViewData>();
		private int _step;
		private ModalDirection _direction;

		public void InitializeDialog(List<ModalDialogViewData> newDialog)
		{
			_dialog = newDialog;
			_step = 0;
			_direction = ModalDirection.Left;
			ShowStep();
		}

		public void SetSkipText(string text)
		{
			skipLabel.text = text;
		}

		public void Reset()
		{
			_dialog = new List<ModalDialogViewData>();
			_step = 0;
			directionItems.ForEach(item => item.gameObject.SetActive(false));
		}

		/// <summary>
		/// Called by the next button and by a tap on the bubble.
		/// </summary>
		public void OnNext()
		{
			if (_step + 1 < _dialog.Count)
			{
				_step++;
				onNext();
				ShowStep();
			}
			else
			{
				Finish();
			}
		}

		public void OnSkip()
		{
			Finish();
		}

		private void Finish()
		{
			onRemoveModal();
			dialogFinishedAction();
		}

		private void ShowStep()
		{
			if (_step >= _dialog.Count)
			{
				return;
			}
			var data = _dialog[_step];
			if (_step > 0 && _dialog[_step - 1].character != data.character)
			{
				_direction = _direction == ModalDirection.Left ? ModalDirection.Right : ModalDirection.Left;
			}
			foreach (var item in directionItems)
			{
				bool active = item.direction == _direction;
				item.gameObject.SetActive(active);
				if (active)
				{
					item.SetCharacterName(data.characterName);
					item.SetSetSpeechbubbleTextText(data.text);
					if (characterLibrary != null)
					{
						item.SetCharacter(characterLibrary.GetSpriteByName(data.character));
					}
					item.Activate();
				}
			}
		}
	}
}
