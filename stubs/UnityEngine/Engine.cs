// The host's side of the UnityEngine stand-in, in place of the Unity player: the scene's objects and
// the frame loop. The host (the example, a test) builds objects and prefabs, then steps frames. In a
// frame: Start, Update, coroutines, LateUpdate, movement, animation and loads, contacts, due destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();

        public static int frameCount { get; private set; }

        // Empties the scene and starts the clock, the keys, the saved values and the level anew.
        public static void Reset()
        {
            objects.ForEach(g => g.destroyed = true);
            objects.Clear();
            destroys.Clear();
            loads.Clear();
            routines.Clear();
            touching.Clear();
            PlayerPrefs.values.Clear();
            frameCount = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.loadedLevel = 0;
            Application.loadedLevelName = "";
        }

        // An object that is not in the scene, to be instantiated.
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.prefab = true;
            return prefab;
        }

        public static void KeyDown(string key) { Input.down.Add(key); }

        public static void KeyUp(string key) { Input.up.Add(key); }

        public static void Step(float seconds, int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame(seconds);
            }
        }

        static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = Running<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                if (!Runs(b)) continue;
                b.started = true;
                if (Call(b, "Start", null) is IEnumerator routine) b.StartCoroutine(routine);
            }
            foreach (MonoBehaviour b in behaviours) if (Runs(b)) Call(b, "Update", null);
            foreach (Routine r in routines.ToList())
            {
                // A coroutine stops here only when its owner is destroyed. Unity stops an object's
                // coroutines when the object is deactivated, but here a deactivated owner leaves
                // them waiting.
                if (r.owner == null) routines.Remove(r);
                else if (frameCount > r.frame && Time.time >= r.until && !(r.body.Current is AsyncOperation load && !load.isDone) && !Advance(r)) routines.Remove(r);
            }
            foreach (MonoBehaviour b in behaviours) if (Runs(b)) Call(b, "LateUpdate", null);
            // Bodies and agents move once per frame, by that frame's deltaTime, after LateUpdate.
            // Unlike Unity, there is no fixed-timestep physics step before Update and no
            // FixedUpdate message.
            Running<Rigidbody>().ForEach(body => body.Move());
            Running<NavMeshAgent>().ForEach(agent => agent.Move());
            Running<Animator>().ForEach(animator => animator.time += Time.deltaTime);
            loads.ToList().ForEach(load => load.Advance());
            Contacts();
            foreach (KeyValuePair<Object, float> due in destroys.Where(d => d.Value <= Time.time).ToList())
            {
                destroys.Remove(due);
                Remove(due.Key);
            }
            Input.down.Clear();
            Input.up.Clear();
        }

        // Enabled components of active objects in the scene.
        internal static List<T> Running<T>() where T : Component
        {
            return objects.Where(g => g.inScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>())
                .Where(c => !(c is Behaviour b) || b.enabled).ToList();
        }

        static bool Runs(Behaviour b) { return b.enabled && b.alive && b.gameObject.inScene && b.gameObject.activeInHierarchy; }

        // Messages are found by name, on non-public methods too.
        static object Call(MonoBehaviour b, string message, object argument)
        {
            Tuple<Type, string> key = Tuple.Create(b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method == null) return null;
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
            return method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList()) Call(b, message, argument);
        }

        // Awake runs once, when a component's object is first active in the scene.
        internal static void Awaken(GameObject root)
        {
            foreach (GameObject g in root.Tree().Where(g => g.inScene && g.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
                {
                    b.awoken = true;
                    Call(b, "Awake", null);
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
        }

        // Runs to the next yield and notes when it may go on.
        static bool Advance(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.frame = frameCount;
            r.until = Time.time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        // A live copy of the object and all below it, with references inside the copy pointing at it.
        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                // Only public writable fields are copied, so a private field marked
                // [SerializeField] starts at its default here, where Unity copies it. Lists, and
                // arrays whose elements are not Unity objects, are shared with the original rather
                // than copied.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsInitOnly))
                {
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Awaken(copy);
            return copies[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, activeSelf = source.activeSelf };
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                copies[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in source.transform.children.ToList()) Clone(child.gameObject, copy.transform, copies);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o && copies.TryGetValue(o, out Object copy)) return copy;
            if (!(value is Object[] array)) return value;
            Object[] remapped = (Object[])array.Clone();
            for (int i = 0; i < remapped.Length; i++)
            {
                if (!ReferenceEquals(remapped[i], null) && copies.TryGetValue(remapped[i], out copy)) remapped[i] = copy;
            }
            return remapped;
        }

        /// <summary>
        /// Removal sends no OnDisable or OnDestroy, unlike Unity.
        /// </summary>
        static void Remove(Object obj)
        {
            if (obj is GameObject g)
            {
                if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
                foreach (GameObject o in g.Tree().ToList())
                {
                    o.destroyed = true;
                    objects.Remove(o);
                }
            }
            else
            {
                obj.destroyed = true;
                if (obj is Component c) c.gameObject.components.Remove(c);
            }
        }

        // Overlaps that begin send OnTriggerEnter (either is a trigger) or OnCollisionEnter to both
        // objects and to the objects of their Rigidbodies; overlaps that end send OnTriggerExit.
        static void Contacts()
        {
            // Unlike Unity, any two colliders in range meet, with no Rigidbody needed on either.
            // Each collider is a sphere of its radius at its object's position, with no scale or
            // shape, and colliders on the same object never meet. No Stay messages and no
            // OnCollisionExit are sent.
            List<Collider> colliders = Running<Collider>();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            foreach (Collider a in colliders)
            {
                foreach (Collider b in colliders.Where(b => b.id > a.id && b.gameObject != a.gameObject))
                {
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    Tuple<Collider, Collider> pair = Tuple.Create(a, b);
                    now.Add(pair);
                    if (touching.Contains(pair)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Tell(a, "OnTriggerEnter", b);
                        Tell(b, "OnTriggerEnter", a);
                        continue;
                    }
                    Vector3 point = a.transform.position + (b.transform.position - a.transform.position).normalized * a.radius;
                    ContactPoint[] contacts = { new ContactPoint { point = point } };
                    Tell(a, "OnCollisionEnter", new Collision { collider = b, contacts = contacts });
                    Tell(b, "OnCollisionEnter", new Collision { collider = a, contacts = contacts });
                }
            }
            foreach (Tuple<Collider, Collider> parted in touching.Where(p => !now.Contains(p) && colliders.Contains(p.Item1) && colliders.Contains(p.Item2)))
            {
                if (!parted.Item1.isTrigger && !parted.Item2.isTrigger) continue;
                Tell(parted.Item1, "OnTriggerExit", parted.Item2);
                Tell(parted.Item2, "OnTriggerExit", parted.Item1);
            }
            touching = now;
        }

        static void Tell(Collider c, string message, object argument)
        {
            Send(c.gameObject, message, argument);
            Rigidbody body = c.attachedRigidbody;
            if (body != null && body.gameObject != c.gameObject) Send(body.gameObject, message, argument);
        }
    }
}
