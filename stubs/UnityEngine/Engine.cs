// Stand-in for the Unity engine's player loop (UnityEngine): not a Unity type. The start calls Step
// once a frame: Start for new scripts, physics and triggers, Update, tweens, what the stand-in SDKs
// answer, due Invokes and coroutines, then due Destroys and a scene load. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the whole simulated world in static lists (objects, pending Invokes, coroutines, timed
    /// Destroys, deferred SDK answers) that Object, GameObject and MonoBehaviour fill through the
    /// internal methods; Reset empties all of them, and a scene load empties all but the deferred
    /// answers.
    /// </summary>
    public static class Engine
    {
        class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public float repeat;
            public long order;
            public bool cancelled;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;
            public long frame;
        }

        const double Epsilon = 1e-6;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly List<KeyValuePair<Action, long>> later = new List<KeyValuePair<Action, long>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static long frame, order;
        static double now;
        static int sceneToLoad = -1;

        // The tween replacement advances its tweens here, after Update.
        public static event Action Ticking;
        public static event Action Resetting;

        public static void Step()
        {
            frame++;
            Input.NextFrame();
            // Each frame is a fixed slice of simulated time, timeScale over targetFrameRate or 60,
            // where Unity measures real elapsed time; at 60 with timeScale 1, deltaTime is about
            // 0.0167.
            Time.deltaTime = Time.timeScale / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            now += Time.deltaTime;
            Time.time = (float)now;
            for (bool any = true; any; )
            {
                any = false;
                foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>())
                {
                    if (m.awoken && !m.started && m.enabled)
                    {
                        m.started = any = true;
                        Call(m, "Start");
                    }
                }
            }
            Physics();
            foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, "Update");
            }
            Ticking?.Invoke();
            foreach (KeyValuePair<Action, long> answer in later.FindAll(a => a.Value <= frame))
            {
                later.Remove(answer);
                Guard(answer.Key);
            }
            RunInvokes();
            RunRoutines();
            foreach (KeyValuePair<Object, double> d in doomed.FindAll(d => d.Value <= now + Epsilon))
            {
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
            if (sceneToLoad >= 0)
            {
                int scene = sceneToLoad;
                Clear();
                SceneManager.Build(scene);
            }
        }

        // Empties the scene and the engine's state, for a fresh start.
        public static void Reset()
        {
            Clear();
            later.Clear();
            now = 0;
            frame = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Input.Clear();
            Resetting?.Invoke();
        }

        // Runs the action in the next frame, as an SDK's answer arrives.
        public static void Later(Action action) { later.Add(new KeyValuePair<Action, long>(action, frame + 1)); }

        internal static void LoadScene(int index) { sceneToLoad = index; }

        static void Clear()
        {
            foreach (GameObject o in objects.ToArray()) DestroyNow(o);
            invokes.Clear();
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            sceneToLoad = -1;
        }

        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour m && !m.awoken)
                {
                    m.awoken = true;
                    // Only Awake is called here; unlike Unity, no OnEnable follows it, here or in
                    // SetActive.
                    Call(m, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Awaken(child.gameObject);
        }

        // Calls a message by name, looked up on the script's own class first, private ones too. An
        // exception is printed and the frame goes on.
        internal static bool Call(MonoBehaviour m, string name, params object[] args)
        {
            (Type, string, int) key = (m.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = m.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        mi => mi.Name == name && mi.GetParameters().Length == args.Length);
                }
                methods[key] = method;
            }
            if (method == null) return false;
            Guard(() => method.Invoke(m, args));
            return true;
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, name = name, due = now + time, repeat = repeat, order = order++ });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (Invocation i in invokes)
            {
                if (ReferenceEquals(i.owner, owner) && i.name == name) i.cancelled = true;
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        static void RunInvokes()
        {
            List<Invocation> due = invokes.FindAll(i => i.due <= now + Epsilon);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.order.CompareTo(b.order));
            foreach (Invocation i in due)
            {
                if (i.cancelled) continue;
                if (i.repeat > 0 && !i.owner.destroyed)
                {
                    i.due += i.repeat;
                }
                else
                {
                    i.cancelled = true;
                    invokes.Remove(i);
                }
                if (!i.owner.destroyed && !Call(i.owner, i.name))
                {
                    Console.WriteLine("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
            return new Coroutine();
        }

        // Runs the coroutine to its next yield; false when it has ended.
        static bool Advance(Routine r)
        {
            bool more = false;
            Guard(() => more = r.body.MoveNext());
            if (!more) return false;
            // Only WaitForSeconds delays; any other yielded value, including a nested IEnumerator
            // or Coroutine, resumes next frame, where Unity would wait for the nested routine to
            // finish.
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.due = now + (wait == null ? 0 : wait.seconds);
            r.frame = frame;
            return true;
        }

        // A coroutine stops when its object is destroyed or no longer active.
        static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.due > now + Epsilon || r.frame >= frame) continue;
                routines.Remove(r);
                if (!r.owner.destroyed && r.owner.gameObject.activeInHierarchy && Advance(r)) routines.Add(r);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            doomed.Add(new KeyValuePair<Object, double>(obj, now + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.transform.Attach(null);
                objects.Remove(go);
                foreach (Component c in go.components) c.destroyed = true;
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        // Moves free rigidbodies, then sends OnTriggerEnter to the scripts on both objects of each
        // pair of enabled colliders, one of them a trigger, that start to overlap in this frame.
        static void Physics()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!body.isKinematic) body.Move(Time.deltaTime);
            }
            List<Collider> colliders = new List<Collider>(Array.FindAll(Object.FindObjectsOfType<Collider>(), c => c.enabled));
            List<Vector3[]> bounds = colliders.ConvertAll(c => c.WorldBounds());
            HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Unlike Unity, a pair reports with no Rigidbody on either object, overlap is
                    // tested on world min/max boxes, and only OnTriggerEnter is sent, once per
                    // frame rather than per fixed physics step.
                    if (!colliders[i].isTrigger && !colliders[j].isTrigger) continue;
                    Vector3[] a = bounds[i], b = bounds[j];
                    if (a[0].x > b[1].x || b[0].x > a[1].x || a[0].y > b[1].y || b[0].y > a[1].y || a[0].z > b[1].z || b[0].z > a[1].z) continue;
                    (Collider, Collider) pair = (colliders[i], colliders[j]);
                    overlapping.Add(pair);
                    if (!touching.Contains(pair)) entered.Add(pair);
                }
            }
            touching = overlapping;
            foreach ((Collider a, Collider b) in entered)
            {
                if (!a.enabled || !b.enabled) continue;
                a.gameObject.SendMessage("OnTriggerEnter", b);
                b.gameObject.SendMessage("OnTriggerEnter", a);
            }
        }
    }
}
