// Stand-in for the game engine's object model: not the real engine. Objects, components,
// messages and coroutines, run frame by frame by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; } = "";

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => name;

        /// <summary>At the end of the frame, or after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is not null) Host.destroyQueue.Add((obj, Time.time + t));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Copy(original, position, rotation);

        static Object Copy(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = Clone(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            foreach (var pair in map)
                if (pair.Key is Component from && from is not Transform)
                    CopyFields(from, (Component)pair.Value, map);
            Host.Activate(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.activeSelf, parent);
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag; go.layer = source.layer; go.isStatic = source.isStatic;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (c is not Transform)
                {
                    var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                    clone.gameObject = go;
                    go.components.Add(clone);
                    map[c] = clone;
                }
            foreach (Transform child in source.transform) Clone(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>The engine's fields whole, and the game's public ones, references inside the copy re-pointed.</summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Assembly == typeof(Object).Assembly || t.Namespace?.StartsWith("FMOD") == true;
                    // Private fields of game scripts are skipped here even when marked
                    // [SerializeField]; Unity's Instantiate copies those fields too.
                    if (f.Attributes.HasFlag(FieldAttributes.NotSerialized) || !(engine || f.IsPublic)) continue;
                    f.SetValue(to, Repoint(f.GetValue(from), map));
                }
        }

        static object Repoint(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array array)
            {
                var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(Repoint(array.GetValue(i), map), i);
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) result.Add(Repoint(item, map));
                return result;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }

        public GameObject(string name) : this(name, true, null) { }

        internal GameObject(string name, bool active, Transform parent)
        {
            this.name = name;
            this.active = active;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (parent != null) transform.SetParent(parent, false);
            else Host.roots.Add(this);
        }

        internal bool inScene => !destroyed && !transform.root.gameObject.isAsset;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            if (!value) Host.Deactivate(this);
            active = value;
            if (value) Host.Activate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!require.m_Type0.IsAbstract && GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            if (!(type.Assembly == typeof(Object).Assembly))
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (f.GetValue(component) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(component, "");
                    else if (f.FieldType.IsArray) f.SetValue(component, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(component, Activator.CreateInstance(f.FieldType));
                }
            components.Add(component);
            if (activeInHierarchy) Host.Wake(component);
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault(c => !((Component)(object)c).destroyed);

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            foreach (GameObject go in transform.Walk())
                if (go.activeInHierarchy)
                    found.AddRange(go.components.OfType<T>().Where(c => !((Component)(object)c).destroyed));
            return found.ToArray();
        }

        /// <summary>Calls the method of that name on every component of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null) => Deliver(methodName, value);

        internal bool Deliver(string methodName, object value)
        {
            bool answered = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour)
                    answered |= Host.Invoke(c, methodName, value == null ? null : new[] { value });
            return answered;
        }

        /// <summary>A path from a root, such as "Game/UI/Panel".</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            GameObject current = Host.roots.FirstOrDefault(r => r.name == parts[0] && r.inScene);
            for (int i = 1; i < parts.Length && current != null; i++)
                current = current.transform.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == parts[i] && !g.destroyed);
            return current;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public override string ToString() => $"{gameObject.name} ({GetType().Name})";
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour && gameObject.activeInHierarchy) Host.Invoke(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine == null) return;
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly IEnumerator routine;
        internal bool done;
        float waitUntil = -1f;
        Coroutine waitFor;
        int frame = -1;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }

        /// <summary>Runs the routine to its next yield once what it waits for is over.</summary>
        internal void Step()
        {
            if (done || frame == Time.frameCount || waitFor != null && !waitFor.done || Time.time < waitUntil) return;
            frame = Time.frameCount;
            waitFor = null;
            waitUntil = -1f;
            if (!routine.MoveNext()) { done = true; return; }
            // Any other yielded value waits only until the next frame, an IEnumerator included;
            // Unity runs a yielded IEnumerator as a nested coroutine and waits for it to finish.
            if (routine.Current is WaitForSeconds wait) waitUntil = Time.time + wait.seconds;
            else if (routine.Current is Coroutine c) waitFor = c;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here; Unity's CreateInstance also calls Awake and OnEnable on
        /// the new object.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The min and max are dropped in this stub; Unity keeps them in the attribute's min and
        /// max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}
