// The scene table: which objects (name, tag, children) each scene and each Resources prefab holds,
// and which project components sit on them. What a scene does not hold comes as blank placeholders
// (see the engine stand-in). Each scene's part is in Scenes/.
using System;
using StubEngine;
using UnityEngine;

public static partial class SceneTable
{
    private static bool installed;

    public static void Install()
    {
        if (installed) return;
        installed = true;
        foreach (var m in typeof(SceneTable).GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
            if (m.Name.StartsWith("Register")) m.Invoke(null, null);
    }

    // Loads the first scene with a fresh engine.
    public static void Boot(string scene = "Title")
    {
        Install();
        Engine.Boot(scene);
    }

    // An object with the given components (root, or under a parent).
    internal static GameObject Obj(string name, params Type[] components) { return Obj(null, name, components); }
    internal static GameObject Obj(GameObject parent, string name, params Type[] components)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        foreach (var t in components) g.AddComponent(t);
        return g;
    }

    internal static GameObject Tagged(string tag, GameObject g) { g.tag = tag; return g; }

    // The camera every scene has.
    internal static GameObject MainCamera(params Type[] components)
    {
        var types = new Type[components.Length + 1];
        types[0] = typeof(Camera);
        components.CopyTo(types, 1);
        return Tagged("MainCamera", Obj("Main Camera", types));
    }

    internal static void Scene(string name, Action build) { Engine.Scenes[name] = build; }
    internal static void Prefab(string path, Func<GameObject> build) { Engine.Prefabs[path] = build; }
}
