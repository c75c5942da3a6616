// Stand-in for UnityEngine.Sprite, Font and Material (Unity engine): asset objects. Nothing is drawn,
// so a Material's texture offsets are set and not kept.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Font : Object { }

    public class Material : Object
    {
        public void SetTextureOffset(string name, Vector2 value) { }
    }
}
