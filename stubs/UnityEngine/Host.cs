// Stand-in for the Unity engine's player loop. Host is the host's part, not Unity API: it steps
// frames (Start, Update, coroutines, Invoke, Destroy) and quits.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float rate;
        }

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static double time;
        internal static int frame;

        // Runs frames of frameTime seconds for the given number of seconds.
        public static void Run(float seconds, float frameTime = 0.02f)
        {
            int frames = (int)System.Math.Round(seconds / frameTime);
            for (int counter = 0; counter < frames; counter++)
                Frame(frameTime);
        }

        // OnApplicationQuit to every component, PlayerPrefs written; the next launch starts anew.
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.awoken))
                behaviour.Send("OnApplicationQuit");
            PlayerPrefs.Save();
            foreach (GameObject gameObject in gameObjects.ToArray())
                DestroyNow(gameObject);
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            time = 0;
            frame = 0;
            Time.timeScale = 1f;
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return gameObjects.ToArray().SelectMany(g => g.Components).OfType<MonoBehaviour>();
        }

        private static void Frame(float frameTime)
        {
            frame++;
            // Each frame advances by the fixed frameTime times timeScale, where Unity measures the
            // real time elapsed.
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
                    continue;
                // Start runs just before this component's first Update in the same pass, so an
                // earlier component's Update can come before a later one's Start, unlike Unity,
                // which runs every pending Start before the frame's Updates.
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    System.Collections.IEnumerator routine = behaviour.Send("Start") as System.Collections.IEnumerator;
                    if (routine != null)
                        behaviour.StartCoroutine(routine);
                }
                behaviour.Send("Update");
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && coroutine.Ready)
                    coroutine.Step();
            }
            foreach (Invocation invocation in invokes.ToArray())
            {
                if (time < invocation.at - 1e-6)
                    continue;
                if (invocation.rate > 0)
                    invocation.at += invocation.rate;
                else
                    invokes.Remove(invocation);
                invocation.owner.Send(invocation.method);
            }
            foreach (KeyValuePair<Object, double> pending in destroys.ToArray())
            {
                if (time < pending.Value - 1e-6)
                    continue;
                destroys.Remove(pending);
                DestroyNow(pending.Key);
            }
        }

        private static void DestroyNow(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component component in gameObject.Components)
                    DestroyNow(component);
                gameObject.transform.SetParent(null);
                gameObjects.Remove(gameObject);
            }
            Component destroyed = obj as Component;
            if (destroyed != null)
            {
                destroyed.gameObject.Remove(destroyed);
                coroutines.RemoveAll(c => c.owner == destroyed);
                invokes.RemoveAll(i => i.owner == destroyed);
            }
            obj.destroyed = true;
        }
    }
}
