// Stand-in for the iTween tweening library: a component on the object that it moves, with only the
// calls and hash keys that the game's scripts use. Every ease is linear here.
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }
    public enum LoopType { none, pingPong }

    string mKind;
    Hashtable mArgs;
    float mDelay, mTime, mElapsed;
    bool mBegun, mLoop;
    Vector3 mFrom, mTo;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        // A trailing odd argument is dropped silently here, whereas iTween's own Hash logs an
        // error and returns null for an odd count.
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Calls onupdate on onupdatetarget each frame with a value from "from" to "to".</summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.mKind = kind;
        tween.mArgs = args;
        tween.mTime = Number("time", args, 1);
        tween.mDelay = Number("delay", args, 0);
        tween.mLoop = args["looptype"] is LoopType loop && loop == LoopType.pingPong;
    }

    static float Number(string key, Hashtable args, float fallback)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback;
    }

    void Update()
    {
        if (mDelay > 0)
        {
            mDelay -= Time.deltaTime;
            return;
        }
        if (!mBegun)
            Begin();
        mElapsed += Time.deltaTime;
        float t = mTime <= 0 ? 1 : mElapsed / mTime;
        if (mLoop)
            t = t % 2 <= 1 ? t % 2 : 2 - t % 2;
        Apply(System.Math.Min(t, 1));
        if (!mLoop && t >= 1)
            Destroy(this);
    }

    void Begin()
    {
        mBegun = true;
        // A tween of the same kind started later on the same object takes over from the older ones.
        foreach (iTween other in gameObject.mComponents.OfType<iTween>().TakeWhile(o => o != this).Where(o => o.mKind == mKind && mKind != "value").ToList())
            Destroy(other);
        if (mKind == "value")
        {
            mFrom.x = Number("from", mArgs, 0);
            mTo.x = Number("to", mArgs, 0);
        }
        else if (mKind == "scale")
        {
            mFrom = transform.localScale;
            mTo = (Vector3)mArgs["scale"];
        }
        else
        {
            mFrom = transform.localRotation.eulerAngles;
            // Only the y key is read. iTween's RotateTo also takes x, z and a rotation key, which
            // are ignored here.
            mTo = new Vector3(mFrom.x, Number("y", mArgs, mFrom.y), mFrom.z);
        }
    }

    void Apply(float t)
    {
        Vector3 now = Vector3.Lerp(mFrom, mTo, t);
        if (mKind == "scale")
            transform.localScale = now;
        else if (mKind == "rotate")
            transform.localRotation = Quaternion.Euler(now.x, now.y, now.z);
        else
        {
            string method = (string)mArgs["onupdate"];
            GameObject target = mArgs["onupdatetarget"] as GameObject ?? gameObject;
            foreach (Component c in target.mComponents.ToList())
            {
                System.Reflection.MethodInfo m = EngineHost.Method(c.GetType(), method, 1);
                if (m != null)
                    EngineHost.Send(c, method, m.GetParameters()[0].ParameterType == typeof(int) ? (object)(int)System.Math.Round(now.x) : now.x);
            }
        }
    }
}
