/*
 * Unity view for the lives-added confirmation. It holds label setters, an icon selector and a
 * continue event that forwards to subscribers.
 */
using System;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class LivesAddedView : WireableView, ILivesAddedView
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI textLabel;
		public TextMeshProUGUI buttonLabel;
		public GameObject[] icons;

		private Action _onContinue;

		public event Action onContinue
		{
			add { _onContinue += value; }
			remove { _onContinue -= value; }
		}

		public string titleText
		{
			set { titleLabel.text = value; }
		}

		public string purchaseSuccessfulText
		{
			set { textLabel.text = value; }
		}

		public string buttonContinueText
		{
			set { buttonLabel.text = value; }
		}

		/// <summary>
		/// Shows only the icon at the given index. For example, 1 shows icons[1] and hides the
		/// rest. An index outside the array hides all of them.
		/// </summary>
		public int iconIndex
		{
			set {
				for (int i = 0; i < icons.Length; i++)
				{
					icons[i].SetActive(i == value);
				}
			}
		}

		public void OnContinue()
		{
			_onContinue();
		}
    }
}
