// Stand-in for TextMesh Pro (TMPro): text components that keep their text and colour and measure the text plainly; no glyphs, no mesh.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    // Shared base of the UI and world-space texts.
    public abstract class TMP_Text : MaskableGraphic
    {
        // Plain metrics: each character is half the font size wide, each line 1.2 font sizes high.
        private const float CharWidthPerFontSize = 0.5f;
        private const float LineHeightPerFontSize = 1.2f;
        private const float FontSize = 36f;

        private string mText = "";
        public virtual string text { get { return mText; } set { mText = value ?? ""; } }

        public float alpha
        {
            get { return color.a; }
            set { Color c = color; c.a = value; color = c; }
        }

        public int maxVisibleCharacters { get; set; } = 99999;

        // Measurements are taken from the current text when read, so nothing waits for an update here.
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
        }

        // The text with rich-text tags taken out: <br> becomes a line break, a <sprite...> tag one object character.
        public string GetParsedText()
        {
            StringBuilder sb = new StringBuilder(mText.Length);
            int i = 0;
            while (i < mText.Length)
            {
                char c = mText[i];
                int close = c == '<' ? mText.IndexOf('>', i + 1) : -1;
                int reopen = c == '<' ? mText.IndexOf('<', i + 1) : -1;
                if (close > i + 1 && (reopen < 0 || reopen > close))
                {
                    string tag = mText.Substring(i + 1, close - i - 1).Trim().ToLowerInvariant();
                    if (tag == "br") sb.Append('\n');
                    else if (tag.StartsWith("sprite")) sb.Append('\uFFFC');
                    i = close + 1;
                    continue;
                }
                sb.Append(c);
                i++;
            }
            return sb.ToString();
        }

        // Box of the parsed text centred on the origin: widest line by line count, zero when empty.
        public Bounds textBounds
        {
            get
            {
                string parsed = GetParsedText();
                if (parsed.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                string[] lines = parsed.Split('\n');
                int widest = 0;
                foreach (string line in lines) widest = Math.Max(widest, line.Length);
                Vector3 size = new Vector3(widest * FontSize * CharWidthPerFontSize, lines.Length * FontSize * LineHeightPerFontSize, 0f);
                return new Bounds(Vector3.zero, size);
            }
        }
    }

    // Text on a UI canvas.
    public class TextMeshProUGUI : TMP_Text
    {
    }

    // Text placed in the world.
    public class TextMeshPro : TMP_Text
    {
    }
}
