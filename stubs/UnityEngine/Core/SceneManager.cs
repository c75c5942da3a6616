// Stand-in for UnityEngine.SceneManagement (Unity engine): LoadScene carried out at the end of the
// frame, LoadSceneAsync with progress and allowSceneActivation; scenes come from the scene table.
using System.Collections.Generic;
using StubEngine;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private readonly string scene;
        private bool requested;
        public bool allowSceneActivation = true;
        public float progress { get; private set; }
        public bool isDone { get; private set; }

        internal AsyncOperation(string scene) { this.scene = scene; }

        // One step a frame: the scene "loads" to 0.9 over three frames, then waits for activation.
        internal void Step()
        {
            if (progress < 0.9f) { progress = System.Math.Min(0.9f, progress + 0.3f); return; }
            if (allowSceneActivation && !requested)
            {
                requested = true;
                Engine.RequestScene(scene);
                Engine.SceneLoaded += Done;
            }
        }

        private void Done(string name)
        {
            Engine.SceneLoaded -= Done;
            Engine.loads.Remove(this);
            progress = 1f;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(new List<string>(Engine.Scenes.Keys)[sceneBuildIndex]); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation(sceneName);
            Engine.loads.Add(op);
            return op;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = new List<string>(Engine.Scenes.Keys).IndexOf(Engine.ActiveScene) };
        }
    }
}
