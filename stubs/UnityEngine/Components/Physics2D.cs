// Stand-in for UnityEngine.Physics2D and UnityEngine.LayerMask (Unity engine): world gravity, the
// layer-collision switch (there is no collision detection, so nothing is kept), and layer names (the engine's built-in ones; other names are given
// free user layers on first use, as the project's settings would have defined them).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            Check(layer1); Check(layer2);
        }

        private static void Check(int layer)
        {
            if (layer < 0 || layer > 31) throw new ArgumentOutOfRangeException("layer", "no layer " + layer + ": there are 32 layers, 0 to 31");
        }
    }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        private static int nextUserLayer = 8;

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            if (layers.TryGetValue(layerName, out int layer)) return layer;
            if (nextUserLayer > 31) return -1;
            layers[layerName] = nextUserLayer;
            return nextUserLayer++;
        }
    }
}
