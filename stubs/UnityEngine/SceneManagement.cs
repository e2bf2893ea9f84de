// STAND-IN for Unity's scene manager (not Unity's code): loading a scene destroys the objects of the
// current one (all but those kept with DontDestroyOnLoad) and restarts the level clock.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active = new Scene { name = "Main" };

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            foreach (var go in GameObject.all.Where(g => !g.keepOnLoad && g.transform.parent == null).ToList())
                Object.Destroy(go);
            active = new Scene { name = sceneName };
            Time.levelLoadedAt = Time.time;
        }
    }
}
