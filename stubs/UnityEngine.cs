// Stand-in for the Unity engine (UnityEngine): objects, components and their lifecycle, time,
// audio, physics bodies and prefs, with only the members that the game's scripts call. There is
// no rendering and no physics; art and sound are blank placeholders that carry a name, and a
// played sound is written to the console. The frame loop that runs all this is in EngineHost.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool mDestroyed;

        public static implicit operator bool(Object o) { return !(o is null) && !o.mDestroyed; }
        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (a is null ? !b : b is null && !a); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>
        /// Destruction here happens at once: the object is deactivated, or the component disabled
        /// and removed, and it tests as null from then on. Unity delays the actual destruction
        /// until after the current Update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!o)
                return;
            if (o is GameObject go)
            {
                go.SetActive(false);
                EngineHost.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b)
                    b.enabled = false;
                c.gameObject.mComponents.Remove(c);
                EngineHost.Forget(c);
            }
            o.mDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component).gameObject;
            go.mKept = true;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Component
        {
            return EngineHost.sObjects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.mComponents.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool mActive = true;
        internal bool mKept;
        internal List<Component> mComponents = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            mComponents.Add(transform);
            EngineHost.sObjects.Add(this);
        }

        public bool activeSelf { get { return mActive; } }
        public bool activeInHierarchy { get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            mActive = value;
            if (was != activeInHierarchy)
                EngineHost.Switch(this, !was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            mComponents.Add(c);
            if (activeInHierarchy)
                EngineHost.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return mComponents.OfType<T>().FirstOrDefault(); }

        public static GameObject Find(string name)
        {
            return EngineHost.sObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool mAwake;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                    return;
                mEnabled = value;
                if (mAwake && gameObject.activeInHierarchy)
                    EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal double mWakeAt;
        internal int mFrame;
        internal bool mEndOfFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mStarted;

        public void Invoke(string methodName, float time)
        {
            EngineHost.sInvokes.Add((this, methodName, EngineHost.sTime + time));
        }

        public void CancelInvoke() { EngineHost.sInvokes.RemoveAll(i => i.Item1 == this); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { mOwner = this, mRoutine = routine };
            EngineHost.Resume(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine) { EngineHost.sRoutines.RemoveAll(c => c.mRoutine == routine); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        public Vector3 position;
        // There is no parent space here: the local rotation is the rotation.
        public Quaternion rotation = Quaternion.identity;
        public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get { return mParent; }
            set
            {
                mParent?.mChildren.Remove(this);
                mParent = value;
                mParent?.mChildren.Add(this);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return a + b * -1; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
    }

    /// <summary>A rotation kept as its Euler angles in degrees, applied Z, then X, then Y.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = System.Math.PI / 180;
            double cx = System.Math.Cos(q.eulerAngles.x * r), sx = System.Math.Sin(q.eulerAngles.x * r);
            double cy = System.Math.Cos(q.eulerAngles.y * r), sy = System.Math.Sin(q.eulerAngles.y * r);
            double cz = System.Math.Cos(q.eulerAngles.z * r), sz = System.Math.Sin(q.eulerAngles.z * r);
            double x = v.x * cz - v.y * sz, y = v.x * sz + v.y * cz, z = v.z;
            double y2 = y * cx - z * sx, z2 = y * sx + z * cx;
            return new Vector3((float)(x * cy + z2 * sy), (float)y2, (float)(-x * sy + z2 * cy));
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class HeaderAttribute : System.Attribute { public HeaderAttribute(string header) { } }
    public class SerializeField : System.Attribute { }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public bool detectCollisions = true;
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public class ConfigurableJoint : Component
    {
        public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Limited;
        public ConfigurableJointMotion angularYMotion = ConfigurableJointMotion.Limited;
    }

    public class Collider : Component { }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Only logs the trigger name, setting no animator parameter and playing nothing, unlike
        /// Unity.
        /// </summary>
        public void SetTrigger(string name) { Debug.Log("[animation] " + gameObject.name + ": " + name); }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Material : Object { public Texture mainTexture; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// Stays true until Stop, since clips here have no length. In Unity it turns false when a
        /// clip that does not loop ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[music] " + clip);
        }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip)
        {
            if (volume > 0 && AudioListener.volume > 0)
                Debug.Log("[sound] " + clip);
        }
    }

    public static class AudioListener { public static float volume = 1; }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Random
    {
        static System.Random sRandom = new System.Random();
        public static int Range(int min, int max) { return sRandom.Next(min, max); }
    }

    public static class Mathf
    {
        public static float Min(float a, float b) { return System.Math.Min(a, b); }
        public static int CeilToInt(float f) { return (int)System.Math.Ceiling(f); }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
        public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }
    }

    /// <summary>Kept in memory for the run; a missing key gives 0 or "".</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> sPrefs = new Dictionary<string, object>();
        public static int GetInt(string key) { return sPrefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { sPrefs[key] = value; }
        public static string GetString(string key) { return sPrefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetString(string key, string value) { sPrefs[key] = value; }
    }

    public static class Application
    {
        public static int loadedLevel { get { return EngineHost.sScenes.IndexOf(EngineHost.scene); } }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(EngineHost.sScenes[index]); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineHost.Load(sceneName); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text = ""; }

    public class Button : MonoBehaviour { public bool interactable = true; }

    public class Image : MonoBehaviour
    {
        float mFill = 1;
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
        public float fillAmount { get { return mFill; } set { mFill = System.Math.Clamp(value, 0f, 1f); } }
    }
}
