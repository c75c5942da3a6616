// Stand-in for UnityEngine.Resources (Unity engine): prefabs and assets from the host's table; a path
// that nothing holds gives a blank object of that name.
using StubEngine;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Engine.LoadResource(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Engine.LoadResource(path, typeof(T)); }
    }
}
