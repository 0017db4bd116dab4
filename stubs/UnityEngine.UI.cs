// Stand-in for Unity's UI module (UnityEngine.UI Graphic, Image, RawImage, Text; UnityEngine.CanvasGroup): keeps the state callers set; draws nothing.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // Group alpha read by UI fades; clamped to 0..1 as in Unity.
    public sealed class CanvasGroup : Behaviour
    {
        private float mAlpha = 1f;
        public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.UI
{
    // Base of every UI graphic: a tint colour on a RectTransform.
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color mColor = new Color(1f, 1f, 1f, 1f);
        public virtual Color color { get { return mColor; } set { mColor = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    // Sprite image; SetNativeSize sizes the RectTransform to the sprite's rectangle in pixels.
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        private float mFillAmount = 1f;
        public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

        public void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (sprite == null || rt == null) return;
            Rect r = sprite.textureRect;
            rt.sizeDelta = new Vector2(r.width, r.height);
        }
    }

    // Texture image; uvRect is the part of the texture shown, the whole texture by default.
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    // Legacy UI text.
    public class Text : MaskableGraphic
    {
        private string mText = "";
        public virtual string text { get { return mText; } set { mText = value ?? ""; } }
        public int fontSize { get; set; } = 14;
    }
}
