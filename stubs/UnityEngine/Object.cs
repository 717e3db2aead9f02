// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour. Objects live in Engine's scene list; messages go through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The stub compares two objects by reference, and it treats a destroyed object as equal to
    /// null, in the same way that Unity does.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;
        internal Object Clone() { Object o = (Object)MemberwiseClone(); o.OnCloned(); return o; }
        internal virtual void OnCloned() { }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object o) { Engine.Destroy(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component).gameObject;
            // Unity honours this call only for root objects, or for components on root objects.
            // This stub instead flags the root of whatever object is passed, so a child keeps its
            // whole hierarchy.
            go.transform.root.gameObject.keep = true;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }
        public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is T) return c as T;
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            if (!value) Engine.SendToTree(this, "OnDisable", false);
            active = value;
            if (value) Engine.SendToTree(this, "OnEnable", true);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T) return c as T;
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            // The object's own components are returned here even when the object itself is
            // inactive. Unity, by contrast, returns only components on active objects unless
            // includeInactive is set. Children are still skipped here when their activeSelf is
            // false.
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                if (child.gameObject.activeSelf) found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public Component[] GetComponents() { return components.ToArray(); }

        /// <summary>
        /// Calls the named method on every behaviour of this object; a string argument is
        /// converted to the method's parameter type.
        /// </summary>
        public void SendMessage(string method, object value = null)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
            {
                // With a value, an overload taking one argument is preferred.
                MethodInfo m = (value != null ? Engine.FindMethod(c.GetType(), method, 1) : null) ?? Engine.FindMethod(c.GetType(), method);
                if (m == null) continue;
                found = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    args[i] = i > 0 || value == null ? (ps[i].IsOptional ? ps[i].DefaultValue : null)
                        : value is string && ps[i].ParameterType != typeof(string) ? Convert(value as string, ps[i].ParameterType)
                        : value;
                }
                m.Invoke(c, args);
            }
            if (!found) Debug.LogError("SendMessage " + method + " has no receiver on " + name);
        }

        internal static object Convert(string s, Type t)
        {
            if (t.IsEnum) return Enum.Parse(t, s);
            return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static GameObject Find(string name)
        {
            // A name containing '/' is compared as one whole name here. Unity would treat such a
            // name as a path through the hierarchy.
            return Engine.Objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }

        public override string ToString() { return name; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken;
        internal bool started;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
        public override string ToString() { return GetType().Name; }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.Coroutines.RemoveAll(c => c.owner == this); }
        public void Invoke(string method, float time) { Engine.Invokes.Add(new Engine.Pending { owner = this, method = method, due = Time.time + time }); }
        public void InvokeRepeating(string method, float time, float rate) { Engine.Invokes.Add(new Engine.Pending { owner = this, method = method, due = Time.time + time, rate = rate }); }
        public void CancelInvoke() { Engine.Invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string method) { Engine.Invokes.RemoveAll(i => i.owner == this && i.method == method); }
        public bool IsInvoking(string method) { return Engine.Invokes.Any(i => i.owner == this && i.method == method); }
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform transform { get { return this; } }
        public Transform root { get { return parent == null ? this : parent.root; } }

        /// <summary>
        /// The local position and rotation are left as they were, so the world pose moves with the
        /// new parent. Unity's default for SetParent keeps the world pose instead.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (parent != null) parent.children.Remove(this);
            parent = p;
            if (p != null) p.children.Add(this);
        }

        public Vector3 position
        {
            // No scale is applied here. In Unity, the parents' scale also affects the world
            // position.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        /// <summary>
        /// Finds a child by name, or by a path such as "A/B".
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }

        /// <summary>
        /// Moves in the object's own space, as Unity's default.
        /// </summary>
        public void Translate(Vector3 v) { position += rotation * v; }

        public override string ToString() { return "pos " + position + " rot " + localEulerAngles; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
