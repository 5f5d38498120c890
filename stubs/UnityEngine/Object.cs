// Stand-in for the Unity engine: objects, components and the scene graph, kept in memory.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object equals null and is false.
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Objects go at the end of the frame, or of the frame t seconds later.
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj) Host.doomed.Add((obj, Time.time + t));
        }

        internal virtual void Kill() => destroyed = true;

        // The clone gets the original's tag, layer and children, and a new instance of each
        // component into which the original's public fields are copied; it is active, and its
        // Awakes run at once.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = Copy(original);
            clone.name = original.name + "(Clone)";
            clone.transform.localPosition = position;
            clone.transform.localRotation = rotation;
            // In Unity an inactive original gives an inactive clone; here the clone is turned on
            // regardless.
            clone.SetActive(true);
            return clone;
        }

        static GameObject Copy(GameObject original)
        {
            var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = false };
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            clone.transform.localScale = original.transform.localScale;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)System.Activator.CreateInstance(c.GetType());
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    if (f.DeclaringType != typeof(Object)) f.SetValue(copy, f.GetValue(c));
                clone.Add(copy);
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject).transform.Attach(clone.transform);
            clone.active = original.active;
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy) Wake();
        }

        // Awake runs when a component is added to an active object, else when it is first activated.
        void Wake()
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Wake();
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.active) child.gameObject.Wake();
        }

        public T AddComponent<T>() where T : Component => Add(System.Activator.CreateInstance<T>());

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour b && activeInHierarchy) b.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unity leaves out components on inactive objects unless asked to include them; here every
        /// child is searched, active or not.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// Unity also accepts a path with '/' here; this stub matches the exact name only.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// Unity throws for a tag that is not defined in the project; this stub accepts any tag and
        /// gives null when nothing matches.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            // By default, Unity logs an error when no component has the method; this stub silently
            // does nothing.
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Call(methodName, value);
        }

        internal override void Kill()
        {
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            foreach (var child in transform.children.ToArray()) child.gameObject.Kill();
            transform.parent?.children.Remove(transform);
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal override void Kill()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        internal void Wake()
        {
            if (awake) return;
            awake = true;
            Call("Awake");
        }

        // Calls a message or a method by name, private too, as the engine does.
        internal object Call(string method, params object[] args)
        {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        public void StartCoroutine(string methodName) => Host.StartCoroutine(this, methodName, (IEnumerator)Call(methodName));
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, null, routine);
        public void StopCoroutine(string methodName) => Host.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
    }

    public class MissingReferenceException : System.Exception
    {
        public MissingReferenceException(string name) : base("The transform of " + name + " has been destroyed.") { }
    }

    // Children move, turn and scale with their parent.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        internal Transform() { }

        public Vector3 position
        {
            // As in Unity, a destroyed transform can't be read.
            get => destroyed ? throw new MissingReferenceException(gameObject.name) : parentTransform ? parentTransform.TransformPoint(localPosition) : localPosition;
            set => localPosition = parentTransform ? parentTransform.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parentTransform ? parentTransform.rotation * localRotation : localRotation;
            set => localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value;
        }

        public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value); }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            // Unity's parent setter also keeps the world scale by changing localScale; this stub
            // leaves localScale as it is.
            set
            {
                var p = position;
                var r = rotation;
                Attach(value);
                position = p;
                rotation = r;
            }
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        internal Vector3 TransformPoint(Vector3 p)
        {
            p = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform ? parentTransform.TransformPoint(p) : p;
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTransform) p = parentTransform.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }
    }
}
