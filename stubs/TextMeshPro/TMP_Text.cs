// Stand-in for TextMesh Pro: text components that hold the text, colour and material set on them; no font renders glyphs here.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		public string text { get; set; } = string.Empty;

		public Material fontSharedMaterial { get; set; }

		/// <summary>
		/// The alpha of color.
		/// </summary>
		public float alpha
		{
			set
			{
				Color c = color;
				c.a = value;
				color = c;
			}
		}

		public void SetText(string text)
		{
			this.text = text;
		}

		/// <summary>
		/// One entry per character of the text; with no font to lay them out, none is visible.
		/// </summary>
		public TMP_TextInfo textInfo
		{
			get
			{
				int count = text == null ? 0 : text.Length;
				return new TMP_TextInfo { characterCount = count, characterInfo = new TMP_CharacterInfo[count] };
			}
		}

		/// <summary>
		/// Builds the text's mesh at once in Unity; there is nothing to draw here.
		/// </summary>
		public void ForceMeshUpdate()
		{
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	public class TextMeshPro : TMP_Text
	{
		/// <summary>
		/// The text's mesh: empty, as no glyphs are drawn.
		/// </summary>
		public Mesh mesh { get; } = new Mesh();
	}

	public class TMP_TextInfo
	{
		public int characterCount;
		public TMP_CharacterInfo[] characterInfo;
	}

	public struct TMP_CharacterInfo
	{
		public bool isVisible;
		public int vertexIndex;
		public Vector3 topRight;
	}
}
