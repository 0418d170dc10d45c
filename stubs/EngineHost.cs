// The host's part of the Unity stand-in, with no name in Unity itself: the frame loop that the
// engine runs (Start, Update, due Invokes, coroutines; 60 frames a second, scaled by
// Time.timeScale), the lifecycle calls made by name as Unity makes them, and scene loading, where
// the host builds each scene through BuildScene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static System.Action<string> BuildScene;
        public static string scene;

        internal static List<GameObject> sObjects = new List<GameObject>();
        internal static List<(MonoBehaviour, string, double)> sInvokes = new List<(MonoBehaviour, string, double)>();
        internal static List<Coroutine> sRoutines = new List<Coroutine>();
        internal static List<string> sScenes = new List<string>();
        internal static double sTime;
        static Dictionary<(System.Type, string, int), MethodInfo> sMethods = new Dictionary<(System.Type, string, int), MethodInfo>();
        static int sFrame;
        static string sPending;
        static bool sLoading;

        /// <summary>Runs the scene for the given seconds at 60 frames a second.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)System.Math.Round(seconds * 60); i > 0; i--)
                Frame();
        }

        static void Frame()
        {
            sFrame++;
            Time.deltaTime = Time.timeScale / 60f;
            sTime += Time.deltaTime;
            List<MonoBehaviour> live = sObjects.SelectMany(g => g.mComponents.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.mStarted).ToList())
            {
                if (Running(b))
                {
                    b.mStarted = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.mStarted && Running(b))
                    Send(b, "Update");
            }
            foreach (var i in sInvokes.Where(i => i.Item3 <= sTime).OrderBy(i => i.Item3).ToList())
            {
                sInvokes.Remove(i);
                if (i.Item1)
                    Send(i.Item1, i.Item2);
            }
            foreach (Coroutine c in sRoutines.Where(c => !c.mEndOfFrame && c.mFrame < sFrame && c.mWakeAt <= sTime).ToList())
            {
                if (sRoutines.Contains(c))
                    Resume(c);
            }
            foreach (Coroutine c in sRoutines.Where(c => c.mEndOfFrame).ToList())
            {
                if (sRoutines.Contains(c))
                    Resume(c);
            }
        }

        static bool Running(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void Resume(Coroutine c)
        {
            sRoutines.Remove(c);
            // As in the engine, a coroutine ends with its script or when its object is switched off.
            if (!Unwrap(() => c.mRoutine.MoveNext()) || !c.mOwner || !c.mOwner.gameObject.activeInHierarchy)
                return;
            object y = c.mRoutine.Current;
            c.mFrame = sFrame;
            c.mEndOfFrame = y is WaitForEndOfFrame;
            c.mWakeAt = y is WaitForSeconds w ? sTime + w.mSeconds : 0;
            sRoutines.Add(c);
        }

        /// <summary>Calls a script's method by name, public or not, as the engine does.</summary>
        public static object Send(Object target, string method, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), method, args.Length);
            return m == null ? null : Unwrap(() => m.Invoke(target, args));
        }

        internal static MethodInfo Method(System.Type type, string method, int count)
        {
            if (!sMethods.TryGetValue((type, method, count), out MethodInfo m))
            {
                for (System.Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
                sMethods[(type, method, count)] = m;
            }
            return m;
        }

        static T Unwrap<T>(System.Func<T> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>The object and those under it; only the active ones unless all are asked for.</summary>
        static IEnumerable<GameObject> Tree(GameObject go, bool all = false)
        {
            return new[] { go }.Concat(go.transform.mChildren.Where(t => all || t.gameObject.mActive).SelectMany(t => Tree(t.gameObject, all)));
        }

        internal static void Wake(Component c)
        {
            if (!c.mAwake)
            {
                c.mAwake = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled)
                Send(c, "OnEnable");
        }

        /// <summary>Awakes and enables, or disables, the scripts under an object that was switched.</summary>
        internal static void Switch(GameObject go, bool on)
        {
            foreach (GameObject g in Tree(go).ToList())
            {
                foreach (Component c in g.mComponents.ToList())
                {
                    if (on)
                        Wake(c);
                    else if (c is Behaviour b && b.enabled && c.mAwake)
                    {
                        sRoutines.RemoveAll(r => r.mOwner == c);
                        Send(c, "OnDisable");
                    }
                }
            }
        }

        internal static void Forget(Component c)
        {
            sInvokes.RemoveAll(i => i.Item1 == c);
            sRoutines.RemoveAll(r => r.mOwner == c);
        }

        internal static void Remove(GameObject go)
        {
            foreach (GameObject g in Tree(go, true).ToList())
            {
                sObjects.Remove(g);
                g.mDestroyed = true;
                foreach (Component c in g.mComponents)
                {
                    c.mDestroyed = true;
                    Forget(c);
                }
            }
        }

        static bool Kept(GameObject g) { return g.mKept || (g.transform.parent != null && Kept(g.transform.parent.gameObject)); }

        /// <summary>Ends the current scene's objects, but those kept across loads, and builds the named scene.</summary>
        internal static void Load(string name)
        {
            sPending = name;
            if (sLoading)
                return;
            sLoading = true;
            try
            {
                while (sPending != null)
                {
                    scene = sPending;
                    sPending = null;
                    foreach (GameObject g in sObjects.Where(g => !Kept(g) && g.transform.parent == null).ToList())
                        Object.Destroy(g);
                    if (!sScenes.Contains(scene))
                        sScenes.Add(scene);
                    BuildScene(scene);
                }
            }
            finally
            {
                sLoading = false;
            }
        }
    }
}
