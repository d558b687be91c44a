// Stand-in for the iTween package: Hash and ScaleTo, which tweens an object's localScale to x and y
// over time seconds of the frame loop. Every ease is linear here; islocal is taken as given.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, spring }

    Vector3 from, to;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        Vector3 scale = target.transform.localScale;
        tween.from = scale;
        tween.to = new Vector3(Value(args, "x", scale.x), Value(args, "y", scale.y), scale.z);
        tween.time = Value(args, "time", 1);
    }

    static float Value(Hashtable args, string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float done = Math.Min(1, elapsed / time);
        transform.localScale = from + (to - from) * done;
        if (done >= 1) Destroy(this);
    }
}
