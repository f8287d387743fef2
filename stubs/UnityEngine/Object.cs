// Stand-in for the Unity engine's object model (UnityEngine): objects, the GameObject tree and the
// script base classes, with only the members that src/ and the start call. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every GameObject in Engine's list and builds the tree through Transform parents, so
    /// finding, cloning, activation and Awake all walk that list or tree, and Destroy only
    /// schedules removal for the engine's frame step.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in Unity, a destroyed object is equal to null.
        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, true, position, rotation);
        }
        public static void Destroy(Object obj, float t = 0) { Engine.ScheduleDestroy(obj, t); }
        // Active objects only, disabled components included.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject o in Engine.objects)
            {
                if (!o.activeInHierarchy) continue;
                foreach (Component c in o.components)
                {
                    // Only components are collected, so FindObjectsOfType<GameObject>() returns an
                    // empty array here, whereas Unity returns the active GameObjects.
                    if (c is T t) found.Add(t);
                }
            }
            return found.ToArray();
        }

        // Copies the object with its children and components; references inside the copied tree point
        // at the copies, and lists and arrays are copied, not shared.
        static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> made = new List<Component>();
            GameObject copy = CloneTree(source, map, made);
            copy.name = source.name + "(Clone)";
            foreach (Component c in made) RemapFields(c, map);
            if (!ReferenceEquals(parent, null)) copy.transform.Attach(parent);
            if (place)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            Engine.Awaken(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component> made)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            Transform from = source.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every instance field, private and non-serialized ones
                // included, and plain class objects held in fields stay shared; Unity copies only
                // serialized fields and gives serializable class fields their own copies.
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is MonoBehaviour m) m.awoken = m.started = false;
                copy.components.Add(k);
                map[c] = k;
                made.Add(k);
            }
            foreach (Transform child in from.children) CloneTree(child.gameObject, map, made).transform.Attach(to);
            return copy;
        }

        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Array array)
                    {
                        f.SetValue(c, Remap((Array)array.Clone(), map));
                    }
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        f.SetValue(c, Remap((IList)Activator.CreateInstance(value.GetType(), value), map));
                    }
                    else if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                }
            }
        }

        static IList Remap(IList list, Dictionary<Object, Object> map)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is Object o && map.TryGetValue(o, out Object mapped)) list[i] = mapped;
            }
            return list;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy); }
        }
        // Awake runs when an object first becomes active in the hierarchy.
        public void SetActive(bool value)
        {
            // Unlike Unity, no OnEnable or OnDisable is sent when activity changes.
            active = value;
            if (value) Engine.Awaken(this);
        }
        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default(T);
        }
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            Engine.Awaken(this);
            return c;
        }
        // Calls the named message on every script of this object that has it.
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                // A message that no script has is silently ignored, while Unity's SendMessage logs
                // an error by default.
                if (c is MonoBehaviour m) Engine.Call(m, methodName, value);
            }
        }
        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity also accepts a '/' path here.
            return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag)
        {
            // An undefined tag finds nothing and gives null here, unlike Unity, which throws for a
            // tag not defined in the project.
            return Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, 0); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            Attach(p);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = Divide(worldScale, ReferenceEquals(p, null) ? Vector3.one : p.lossyScale);
            }
            Engine.Awaken(gameObject);
        }
        internal void Attach(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        // Looks below this transform by a path of names, inactive children included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (ReferenceEquals(t, null)) return null;
            }
            return t;
        }

        public Vector3 lossyScale
        {
            get { return ReferenceEquals(parentTransform, null) ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }
        public Vector3 position
        {
            get { return ReferenceEquals(parentTransform, null) ? localPosition : parentTransform.TransformPoint(localPosition); }
            set
            {
                localPosition = ReferenceEquals(parentTransform, null) ? value
                    : Divide(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.lossyScale);
            }
        }
        public Quaternion rotation
        {
            get { return ReferenceEquals(parentTransform, null) ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        internal Vector3 TransformPoint(Vector3 local) { return rotation * Vector3.Scale(lossyScale, local) + position; }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }
}
