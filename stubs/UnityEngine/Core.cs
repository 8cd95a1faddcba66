// Stand-in for Unity's object model (not the real library): objects, game objects, components, transforms, coroutines and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;
        string nm = "";
        public virtual string name { get => nm; set => nm = value; }
        public override string ToString() => $"{name} ({GetType().FullName})";
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.dead;
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => ReferenceEquals(this, o) || o == null && dead;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Clone(original, position, rotation);
        public static void Destroy(Object obj, float t = 0)
        {
            if (!obj) return;
            if (t > 0) Host.delayed.Add((obj, Time.timeD + t)); else Host.doomed.Add(obj);
        }
        public static void DontDestroyOnLoad(Object obj)
        {
            var g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (g) g.transform.root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object => Host.Live<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Host.Live<T>().ToArray();
    }

    public class UnityException : Exception { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true, asset, keep, held;
        /// <summary>
        /// Any string is accepted as a tag here, also by FindGameObjectsWithTag, whereas Unity
        /// throws a UnityException for a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Host.Register(this);
            comps.Add(new Transform { go = this });
        }
        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (self == value || dead) return;
            self = value;
            Host.Sync(this);
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type t)
        {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var q in new[] { r.m_Type0, r.m_Type1 })
                    if (q != null && GetComponent(q) == null) AddComponent(q);
            var c = Add(t);
            Host.Sync(this, c);
            return c;
        }
        internal Component Add(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            Host.Defaults(c);
            if (c is Transform nt)
            {
                var old = transform;
                nt.lp = old.lp; nt.lr = old.lr; nt.ls = old.ls; nt.parent_ = old.parent_; nt.children.AddRange(old.children);
                foreach (var ch in nt.children) ch.parent_ = nt;
                if (old.parent_ != null) old.parent_.children[old.parent_.children.IndexOf(old)] = nt;
                old.dead = true;
                comps[0] = nt;
            }
            else comps.Add(c);
            return c;
        }
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => transform.Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (var c in comps.ToArray()) if (c is MonoBehaviour) any |= value != null && Host.Message(c, method, value) || Host.Message(c, method);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {method} has no receiver!");
        }
        public static GameObject Find(string name)
        {
            if (!name.Contains('/')) return Host.Live<GameObject>().FirstOrDefault(g => g.name == name);
            var parts = name.TrimStart('/').Split('/', 2);
            foreach (var g in Host.Live<GameObject>())
                if (g.transform.parent == null && g.name == parts[0])
                {
                    var t = parts.Length > 1 ? g.transform.Find(parts[1]) : g.transform;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live<GameObject>().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, live, started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        internal virtual bool On => true;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool on = true;
        internal override bool On => on;
        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; if (!dead) Host.Sync(go, this); }
        }
        public bool isActiveAndEnabled => on && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var args = value == null ? new object[0] : new[] { value };
            var m = Host.FindMethod(GetType(), methodName, args);
            if (m != null && Host.Call(this, m, args) is IEnumerator e) return Host.StartRoutine(this, e, methodName);
            if (m == null) Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
            return null;
        }
        public void StopCoroutine(string methodName) => Host.StopRoutines(r => r.owner == this && r.method == methodName);
        public void StopCoroutine(IEnumerator routine) => Host.StopRoutines(r => r.owner == this && r.it == routine);
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.timeD + time));
        public void CancelInvoke() => Host.invokes.RemoveAll(i => i.owner == this);
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get => parent_; set => SetParent(value, true); }
        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value.normalized; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => parent_ != null ? parent_.TransformPoint(lp) : lp;
            set => lp = parent_ != null ? parent_.InverseTransformPoint(value) : value;
        }
        public Quaternion rotation
        {
            get => parent_ != null ? parent_.rotation * lr : lr;
            set => lr = (parent_ != null ? Quaternion.Inverse(parent_.rotation) * value : value).normalized;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parent_ != null ? Vector3.Scale(parent_.lossyScale, ls) : ls;
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Transform root => parent_ != null ? parent_.root : this;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public Transform Find(string path)
        {
            var t = this;
            foreach (var n in path.Split('/')) if ((t = t.children.FirstOrDefault(c => c.name == n)) == null) return null;
            return t;
        }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parent_)) return;
            Vector3 wp = position, s = lossyScale; Quaternion wr = rotation;
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                if (p != null) { var ps = p.lossyScale; ls = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z); } else ls = s;
            }
            Host.Sync(go);
        }
        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Vector3.Scale(ls, p);
            return parent_ != null ? parent_.TransformPoint(v) : v;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(lr) * ((parent_ != null ? parent_.InverseTransformPoint(p) : p) - lp);
            return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public void Translate(Vector3 v) => position += TransformDirection(v);
        public void Rotate(float x, float y, float z) => localRotation = lr * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 axis, float angle) => localRotation = lr * Quaternion.AngleAxis(angle, axis);
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
        }
        internal IEnumerable<GameObject> Tree(bool inactive)
        {
            if (!inactive && !go.activeInHierarchy) yield break;
            yield return go;
            foreach (var c in children.ToArray()) foreach (var g in c.Tree(inactive)) yield return g;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator it;
        internal string method;
        internal bool done;
        internal object wait;
        internal int frame;
        internal double until;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The header text and the range bounds are dropped here, whereas Unity keeps them in the
    /// public fields header, min and max for the Inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Only two required types fit here, whereas Unity's RequireComponent also has m_Type2 and
        /// a three-type constructor.
        /// </summary>
        public Type m_Type0, m_Type1;
        public RequireComponent(Type t0, Type t1 = null) { m_Type0 = t0; m_Type1 = t1; }
    }
}
