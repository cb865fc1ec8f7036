// Stand-in for the Unity engine: scene loading, where the host builds each scene's objects.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static int? pending;

        // Set by the host: builds the objects of the scene with the given build index.
        public static Action<int> buildScene;
        public static int loadedScene { get; internal set; } = -1;

        // At the end of the frame every object of the scene is destroyed and the scene is built.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}
