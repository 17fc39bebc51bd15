// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): objects, their components and the messages Unity sends them.
// Unity is not here; Host runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Host.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Host.Objects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c)) found.Add(c);
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal GameObject parent;
        internal bool keepOnLoad;
        private bool activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.Register(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return GetComponent<Transform>(); } }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelf && (parent == null || parent.activeInHierarchy); }
        }

        /// <summary>
        /// Only an exact name matches here; Unity's GameObject.Find also accepts a path with '/'
        /// separators and searches down the hierarchy along it.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.Objects())
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            List<GameObject> tree = Host.Tree(this);
            List<bool> before = tree.ConvertAll(go => go.activeInHierarchy);
            activeSelf = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (before[i] == tree[i].activeInHierarchy) continue;
                foreach (Component c in tree[i].components.ToArray())
                {
                    if (value) Host.Activate(c as MonoBehaviour);
                    else Host.Deactivate(c as MonoBehaviour);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.type) == null) AddComponent(req.type);
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            // A RectTransform takes the place of the plain Transform, as on Unity's UI objects.
            if (c is Transform && components.Count > 0 && components[0] is Transform old)
            {
                ((Transform)c).localScale = old.localScale;
                components[0] = c;
            }
            else
            {
                components.Add(c);
            }
            if (activeInHierarchy) Host.Activate(c as MonoBehaviour);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                MonoBehaviour script = this as MonoBehaviour;
                if (script == null || !script.awoken || !gameObject.activeInHierarchy) return;
                Host.Send(script, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Host.Invoke(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        public Vector3 localScale = Vector3.one;

        public void SetParent(Transform newParent)
        {
            // This only changes the parent link. Unity also sends OnEnable or OnDisable when a
            // move under another parent changes an object's activeInHierarchy, but here no message
            // is sent until SetActive or AddComponent runs.
            gameObject.parent = newParent == null ? null : newParent.gameObject;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
