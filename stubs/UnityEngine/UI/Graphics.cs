// Stand-in for UnityEngine.UI.Graphic, Text, Image and RawImage (Unity UI): components that keep what
// they would draw (colour, string, font, sprite, fill, uv rect). Nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        private string str = "";

        // Setting null shows nothing and reads back as "", as the engine does.
        public string text { get { return str; } set { str = value ?? ""; } }
        public Font font;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }
        // Kept within 0..1.
        public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
    }

    public class RawImage : Graphic
    {
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }
}
