// Stand-in for TextMesh Pro: text holders, font assets, link info read from <link="id"> tags, and link picking
// that lays the text out plainly on one line across its rect.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_FontAsset : Object { }

	public struct TMP_LinkInfo
	{
		internal string id;
		public int linkTextfirstCharacterIndex, linkTextLength;
		public string GetLinkID() => id;
	}

	public class TMP_TextInfo
	{
		public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
		public int characterCount;
	}

	public class TMP_Text : Graphic
	{
		string _text = "";
		public TMP_FontAsset font;
		public float lineSpacing, fontSizeMin = 18, fontSizeMax = 72;
		public string text { get => _text; set => _text = value; }
		public float alpha { get => color.a; set { Color c = color; c.a = value; color = c; } }

		/// <summary>The visible characters and the links among them, parsed from the rich text.</summary>
		public TMP_TextInfo textInfo
		{
			get
			{
				TMP_TextInfo info = new TMP_TextInfo();
				List<TMP_LinkInfo> links = new List<TMP_LinkInfo>();
				int visible = 0;
				foreach (Match m in Regex.Matches(_text ?? "", "<(/?)([a-z]+)(?:=\"?([^\">]*)\"?)?>|[^<]+|<"))
				{
					if (m.Groups[2].Success && m.Groups[2].Value == "link")
					{
						if (m.Groups[1].Value == "") links.Add(new TMP_LinkInfo { id = m.Groups[3].Value, linkTextfirstCharacterIndex = visible });
						else if (links.Count > 0)
						{
							TMP_LinkInfo l = links[links.Count - 1];
							l.linkTextLength = visible - l.linkTextfirstCharacterIndex;
							links[links.Count - 1] = l;
						}
					}
					else if (!m.Groups[2].Success) visible += m.Value.Length;
				}
				info.linkInfo = links.ToArray();
				info.characterCount = visible;
				return info;
			}
		}
	}

	public class TextMeshProUGUI : TMP_Text { }
	public class TextMeshPro : TMP_Text { }

	public static class TMP_TextUtilities
	{
		/// <summary>The index of the link under position, or -1. The rect is centred on the screen plus its
		/// anchoredPosition, and each visible character takes an equal share of its width.</summary>
		public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
		{
			RectTransform rt = text.rectTransform;
			TMP_TextInfo info = text.textInfo;
			Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f) + rt.anchoredPosition;
			float left = centre.x - rt.sizeDelta.x / 2, bottom = centre.y - rt.sizeDelta.y / 2;
			if (info.characterCount == 0 || position.y < bottom || position.y > bottom + rt.sizeDelta.y) return -1;
			int index = Mathf.FloorToInt((position.x - left) / rt.sizeDelta.x * info.characterCount);
			for (int i = 0; i < info.linkInfo.Length; i++)
			{
				TMP_LinkInfo l = info.linkInfo[i];
				if (index >= l.linkTextfirstCharacterIndex && index < l.linkTextfirstCharacterIndex + l.linkTextLength) return i;
			}
			return -1;
		}
	}
}
