// Stand-in for Unity's GameObject, Component, Behaviour, MonoBehaviour, Transform and
// RectTransform, and the coroutine yield instructions. Messages, coroutines and invokes are run by
// Host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, keepOnLoad, isPrefabRoot;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, typeof(Transform), true) { }
        public GameObject(string name, params Type[] types) : this(name, types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), true)
        {
            foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, Type transformType, bool register)
        {
            objName = name;
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.go = this;
            components.Add(t);
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsPrefab => transform.root.gameObject.isPrefabRoot;
        internal bool Live => !destroyed && !IsPrefab && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (!was && activeInHierarchy) Host.Wake(this);
            else if (was && !activeInHierarchy)
                foreach (var c in Host.coroutines.Where(c => c.owner.transform.IsChildOf(transform))) c.done = true;
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(transform, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, List<T> list)
        {
            if (!t.gameObject.activeSelf) return;
            list.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t) Collect(child, list);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => AddComponentInternal(type, true);

        internal Component AddComponentInternal(Type type, bool fresh)
        {
            if (fresh)
                foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                    if (GetComponent(r.m_Type0) == null) AddComponentInternal(r.m_Type0, true);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            if (c is Transform t)
            {
                t.children.AddRange(transform.children);
                t.parentT = transform.parentT;
                components[0] = t;
                return t;
            }
            components.Add(c);
            if (fresh) { FillDefaults(c); Host.Added(c); }
            return c;
        }

        /// <summary>
        /// This compares names only. Unity's Find also treats a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.LiveObjects().FirstOrDefault(g => g.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.LiveObjects().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.LiveObjects().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        /// <summary>
        /// Setting enabled only changes the flag here. Unity also calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            Host.coroutines.Add(c);
            Host.Advance(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Host.coroutines) if (c.owner == (object)this) c.done = true;
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.invokes.Add(new Host.InvokeEntry { owner = this, method = methodName, due = Host.time + time, repeat = repeatRate });
        public void CancelInvoke() => Host.invokes.RemoveAll(i => i.owner == (object)this);
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal int phase, readyFrame, readyFixed;   // phase: 0 after Update, 1 after a fixed step, 2 end of frame
        internal double resumeTime;
        internal Coroutine waitFor;
    }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public bool IsChildOf(Transform t) => this == t || (parentT != null && parentT.IsChildOf(t));

        public Vector3 position
        {
            get => parentT == null ? m_LocalPosition : parentT.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? m_LocalRotation : parentT.rotation * m_LocalRotation;
            set => m_LocalRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 lossyScale => parentT == null ? m_LocalScale : Vector3.Scale(parentT.lossyScale, m_LocalScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            var v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            AttachTo(p);
            if (!worldPositionStays) return;
            position = pos; rotation = rot;
            var ps = p == null ? Vector3.one : p.lossyScale;
            m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }
        internal void AttachTo(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
    }

    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta;
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        /// <summary>
        /// The rect is always centred on the transform, and its size is sizeDelta. Unity's rect
        /// also follows the pivot and the anchors.
        /// </summary>
        public Rect rect => new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y);
    }
}
