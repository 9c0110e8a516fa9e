// Stand-in for the Unity engine, so the game's scripts run here: objects, components, transforms,
// Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Clone(original, null, position, rotation);

        public static void Destroy(Object obj)
        {
            if (obj) World.destroyQueue.Add(obj);
        }

        static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject copy = CloneTree(source, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                CopyFields(from, to, map);
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            World.AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.active = source.active;
            if (source.transform is RectTransform rect) copy.UseRectTransform().sizeDelta = rect.sizeDelta;
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map, pairs).transform.SetParent(t, false);
            return copy;
        }

        /// <summary>Copies what Unity serialises: every field of engine types, public and
        /// [SerializeField] fields of scripts; references inside the copied tree point to the copies.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A public field marked [NonSerialized] still passes this test and is copied,
                    // whereas Unity leaves it at the new instance's initial value.
                    if (f.IsInitOnly || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                var result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++) result.SetValue(Remap(array.GetValue(i), map), i);
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) result.Add(Remap(item, map));
                return result;
            }
            // Any other reference, such as a plain class instance or a dictionary, ends up shared
            // by the original and the clone. Unity instead deep-copies serialisable classes and
            // leaves types it cannot serialise at the clone's own initial value.
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool inScene = true;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            World.objects.Add(this);
            foreach (Type type in components)
            {
                if (type == typeof(RectTransform)) UseRectTransform();
                else AddComponent(type);
            }
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) World.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(UI.Graphic).IsAssignableFrom(type) || type == typeof(Canvas)) UseRectTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && !World.building && inScene && activeInHierarchy) World.Awake(mb);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) World.behaviours.Add(mb);
        }

        /// <summary>UI objects carry a RectTransform in place of the Transform.</summary>
        internal RectTransform UseRectTransform()
        {
            if (transform is RectTransform r) return r;
            var rect = new RectTransform();
            rect.go = this;
            rect.localPosition = transform.localPosition;
            rect.localRotation = transform.localRotation;
            rect.localScale = transform.localScale;
            Transform parent = transform.parent;
            int index = parent == null ? -1 : parent.children.IndexOf(transform);
            if (parent != null) { parent.children[index] = rect; rect.parentTransform = parent; }
            foreach (Transform child in transform.children) { child.parentTransform = rect; rect.children.Add(child); }
            components[components.IndexOf(transform)] = rect;
            transform = rect;
            return rect;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        /// <summary>
        /// Inactive objects on the way up are searched too, while Unity's default
        /// GetComponentInParent skips components on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives an empty array here, so FindGameObjectWithTag gives
        /// null, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
            => World.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled { get => isEnabled; set => isEnabled = value; }
        public bool isActiveAndEnabled => isEnabled && !destroyed && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value.Normalized(); }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 p = newParent == null ? Vector3.one : newParent.lossyScale;
            localScale = new Vector3(Div(scale.x, p.x), Div(scale.y, p.y), Div(scale.z, p.z));
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value.Normalized();
        }

        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
    }

    public class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }
}
