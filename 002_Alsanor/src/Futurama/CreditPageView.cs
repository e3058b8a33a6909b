/*
 * Exposes write-only title and text properties that set two TextMeshPro labels directly.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class CreditPageView : MonoBehaviour
	{
		public TextMeshPro titleLabel;
		public TextMeshPro textLabel;

	    public string title { set { titleLabel.text = value; } }
	    public string text { set { textLabel.text = value; } }
	}
}
