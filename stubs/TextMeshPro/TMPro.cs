// Stands in for TextMesh Pro (TMPro): the UI text component, its link info parsed from <link> tags, and the link hit test.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public partial class TMP_Text : MaskableGraphic
    {
        private string m_text;
        private TMP_TextInfo m_textInfo = new TMP_TextInfo();

        public TMP_TextInfo textInfo { get { return m_textInfo; } }

        public string text
        {
            get { return m_text; }
            set { m_text = value; m_textInfo.ParseLinks(value); }
        }
    }

    public partial class TextMeshProUGUI : TMP_Text
    {
    }

    public partial class TMP_TextInfo
    {
        public int linkCount;
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];

        private static readonly Regex LinkTag = new Regex("<link=\"?([^\">]*)\"?>", RegexOptions.Singleline);

        internal void ParseLinks(string text)
        {
            var links = new List<TMP_LinkInfo>();
            if (text != null)
            {
                foreach (Match m in LinkTag.Matches(text))
                {
                    links.Add(new TMP_LinkInfo { linkID = m.Groups[1].Value });
                }
            }
            linkInfo = links.ToArray();
            linkCount = linkInfo.Length;
        }
    }

    public partial struct TMP_LinkInfo
    {
        internal string linkID;
        // Where the link's glyphs lie, in the text's local (RectTransform) space: TMP computes it
        // from the font; here the caller sets it.
        public Rect area;

        public string GetLinkID() { return linkID; }
    }

    public static partial class TMP_TextUtilities
    {
        // Index of the link whose area holds the screen point, or -1.
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(text.rectTransform, position, camera, out local))
                return -1;
            for (int i = 0; i < text.textInfo.linkCount; i++)
            {
                if (text.textInfo.linkInfo[i].area.Contains(local))
                    return i;
            }
            return -1;
        }
    }
}
