// HOST HOOK of the stand-in, NOT part of Unity: whoever plays the host (the example, a test) runs
// frames and advances the simulated clock with it, as the engine's player loop would.
using System;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        internal static int frame;

        // One frame: the clock moves on by the given seconds, then Start for every behaviour that has
        // not started, Update for each, and the coroutines whose wait is over.
        public static void Frame(float seconds = 0f)
        {
            frame++;
            Time.time += seconds;
            var behaviours = GameObject.all.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).ToList();
            foreach (var b in behaviours.Where(Live).Where(b => !b.started).ToList())
            {
                b.started = true;
                b.Invoke("Start");
            }
            foreach (var b in behaviours.Where(b => b.started && Live(b))) b.Invoke("Update");
            foreach (var co in Coroutine.running.ToList())
                if (co.Ready()) co.Step();
            Coroutine.running.RemoveAll(co => co.done);
        }

        // Frames, seconds apart in tenths, until the given time has passed on the simulated clock.
        public static void Wait(float seconds)
        {
            for (float waited = 0; waited < seconds; waited += 0.1f) Frame(0.1f);
            Frame();
        }

        // Frames until nothing waits on outside work (such as a web request), or the timeout passes.
        public static void Settle(int timeoutMs = 15000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            do
            {
                Frame();
                if (!Coroutine.running.Any(co => co.waiting is WaitUntil)) break;
                Thread.Sleep(2);
            } while (DateTime.UtcNow < deadline);
            Frame();
        }

        // A new world: no objects, no preferences, the clock at zero, the given scene active.
        public static void Reset(string scene = "Main", int seed = 0)
        {
            foreach (var go in GameObject.all.ToList()) Object.Destroy(go);
            Coroutine.running.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = 0;
            Application.quitRequested = false;
            Cursor.lockState = CursorLockMode.None;
            Input.mousePosition = new Vector3(0, 0, 0);
            Random.InitState(seed);
            SceneManagement.SceneManager.LoadScene(scene);
        }

        private static bool Live(MonoBehaviour b) => b.enabled && b.gameObject != null && b.gameObject.activeInHierarchy;
    }
}
