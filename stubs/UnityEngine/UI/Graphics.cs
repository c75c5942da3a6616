// Stand-in for UnityEngine.UI.Graphic, Text, Image and RawImage (Unity UI): components that keep what
// they would draw (colour, string, font, sprite, fill, uv rect). Nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        private Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Text : Graphic
    {
        private string m_Text = "";
        private Font m_Font;
        private int m_FontSize = 14;

        // Setting null shows nothing and reads back as "", as the engine does.
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }

    public class Image : Graphic
    {
        private Sprite m_Sprite;
        private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        // Kept within 0..1.
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Math.Clamp(value, 0f, 1f); } }
    }

    public class RawImage : Graphic
    {
        private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
    }
}
