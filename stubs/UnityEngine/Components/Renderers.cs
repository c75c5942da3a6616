// Stand-in for UnityEngine.Renderer, SpriteRenderer and Light (Unity engine): they keep what is set
// on them (sprite, color, material, enabled) and draw or light nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material material;
        public bool enabled = true;

        // A renderer in a scene always has a material; a blank one stands in for it.
        public Material sharedMaterial
        {
            get { if (material == null) material = new Material { name = "Default-Material" }; return material; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Light : Behaviour { }
}
