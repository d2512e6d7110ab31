// Stand-in for the Unity engine (UnityEngine.dll): Object, GameObject, Component and Behaviour.
// A destroyed object compares equal to null, as in Unity; Destroy is carried out at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool pendingDestroy;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }
        public HideFlags hideFlags;

        static bool isNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = isNull(a), bn = isNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !isNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>
        /// Only the one-argument form exists here; Unity also offers Destroy(obj, t), which
        /// destroys after a delay in seconds.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!isNull(obj) && !obj.pendingDestroy)
            {
                obj.pendingDestroy = true;
                Engine.destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static Object Instantiate(Object original) { return Cloner.Clone(original); }

        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.name = name + "(Clone)";
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;
        internal bool asset;
        Transform _transform;

        /// <summary>
        /// A plain field here, so any string is accepted; Unity throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            attach(_transform);
            Engine.Register(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t.parentInternal)
                    if (!t.gameObject.active)
                        return false;
                return true;
            }
        }
        internal bool isAsset { get { return _transform.root.gameObject.asset; } }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            if (value)
                Engine.TryAwake(this);
            else
                Engine.OnDeactivated(this);
        }

        internal void attach(Component c)
        {
            c.gameObjectInternal = this;
            components.Add(c);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            attach(c);
            if (c is MonoBehaviour)
                Engine.TryAwake(this);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }
        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
        public T[] GetComponents<T>() where T : class
        {
            return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed)
                    continue;
                received |= Engine.Call(c, methodName, value, value != null);
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.sceneObjects)
                if (!go.destroyed && go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
    }

    public class Component : Object
    {
        internal GameObject gameObjectInternal;

        public GameObject gameObject { get { return gameObjectInternal; } }
        public Transform transform { get { return gameObjectInternal.transform; } }
        public override string name { get { return gameObjectInternal.name; } set { gameObjectInternal.name = value; } }
        public string tag { get { return gameObjectInternal.tag; } set { gameObjectInternal.tag = value; } }

        public Component GetComponent(Type type) { return gameObjectInternal.GetComponent(type); }
        public T GetComponent<T>() where T : class { return gameObjectInternal.GetComponent<T>(); }
        public void SendMessage(string methodName) { gameObjectInternal.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObjectInternal.SendMessage(methodName, value); }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so switching it calls no OnEnable or OnDisable; in Unity,
        /// enabled is a property, and changing it on an active object calls them.
        /// </summary>
        public bool enabled = true;
    }
}
