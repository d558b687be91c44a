// Stand-in for the rest of UnityEngine that the game's scripts call: Time, Input, Application and level
// loads, PlayerPrefs, WaitForSeconds, Animator, AudioSource, NavMeshAgent, Camera and two inspector
// attributes. Not Unity: no sound device, no animation clips, no navigation mesh, no scenes on disk.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { Return, Escape }

    // Keys that the host pressed or released count in that frame only.
    public static class Input
    {
        internal static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();

        public static bool GetKeyDown(string name) { return down.Contains(name); }

        public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString().ToLowerInvariant()); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        // The build's levels in order, as the host lists them.
        public static string[] levels = new string[0];
        public static int loadedLevel;
        public static string loadedLevelName = "";

        // No scene is on disk: a load records the level and says so.
        internal static void Load(int index, string name)
        {
            loadedLevel = index;
            loadedLevelName = name;
            Console.WriteLine("Level loaded: " + index + " " + name);
        }

        public static void LoadLevel(int index) { Load(index, index >= 0 && index < levels.Length ? levels[index] : ""); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation load = new AsyncOperation(() => Load(Array.IndexOf(levels, name), name));
            Engine.loads.Add(load);
            return load;
        }
    }

    // Rises by a tenth a frame; the level is loaded when it reaches 1.
    public class AsyncOperation
    {
        int steps;
        readonly Action done;

        internal AsyncOperation(Action done) { this.done = done; }

        public float progress { get { return steps / 10f; } }
        public bool isDone { get { return steps == 10; } }

        internal void Advance()
        {
            if (++steps < 10) return;
            Engine.loads.Remove(this);
            done();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) { return values.TryGetValue(key, out int value) ? value : 0; }

        public static void SetInt(string key, int value) { values[key] = value; }
    }

    // Plays the states that the host and scripts name; stateTags stands in for the controller asset.
    public class Animator : Behaviour
    {
        public Dictionary<string, string> stateTags = new Dictionary<string, string>();
        public string state = "";
        internal float time;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Play(string stateName)
        {
            state = stateName;
            time = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state, stateTags.TryGetValue(state, out string tag) ? tag : "", time);
        }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
    }

    public struct AnimatorStateInfo
    {
        readonly string name, tag;
        // Seconds in the state over a one-second clip.
        public readonly float normalizedTime;

        internal AnimatorStateInfo(string name, string tag, float normalizedTime)
        {
            this.name = name;
            this.tag = tag;
            this.normalizedTime = normalizedTime;
        }

        public bool IsName(string stateName) { return name == stateName; }

        public bool IsTag(string stateTag) { return tag == stateTag; }
    }

    public class AudioClip : Object { }

    // No sound device: each clip played is recorded and printed.
    public class AudioSource : Behaviour
    {
        public readonly List<string> played = new List<string>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip == null ? null : clip.name);
            Console.WriteLine(name + " plays " + (clip == null ? "no clip" : clip.name));
        }
    }

    // No navigation mesh: the agent walks straight toward its destination and stops just within
    // stoppingDistance of it.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        bool hasDestination;
        Vector3 destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        internal void Move()
        {
            Vector3 way = destination - transform.position;
            float left = way.magnitude - stoppingDistance;
            if (!hasDestination || left <= 0) return;
            transform.position += way.normalized * Math.Min(speed * Time.deltaTime, left + 0.01f);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject camera = GameObject.FindWithTag("MainCamera");
                return camera == null ? null : camera.GetComponent<Camera>();
            }
        }
    }

    public class HideInInspector : Attribute { }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}
