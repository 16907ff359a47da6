// Stands in for the Unity engine's scene loading. Engine scenes are not written: the host builds the
// named scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;

        public GameObject[] GetRootGameObjects()
        {
            return GameObject.scene.Where(o => o.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Creates the objects of the named scene, with their fields filled.
        /// </summary>
        public static Action<string> sceneBuilder;
        static string pending;
        static Scene active;

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>
        /// The load is carried out at the end of the current frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        /// <summary>
        /// The old scene's objects and their coroutines are gone; the new scene is built, then every
        /// Awake of it runs, then every Start.
        /// </summary>
        internal static void EndFrame()
        {
            if (pending == null)
            {
                return;
            }
            active = new Scene { name = pending };
            pending = null;
            GameObject.scene.Clear();
            Coroutine.running.Clear();
            sceneBuilder(active.name);
            List<MonoBehaviour> scripts = GameObject.scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            scripts.ForEach(script => script.Call("Awake"));
            scripts.ForEach(script => script.Call("Start"));
        }
    }
}
