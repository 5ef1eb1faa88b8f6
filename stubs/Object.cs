// Stand-in for the Unity engine's objects, components and transform tree (Unity itself cannot run here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Models Unity objects as an id-numbered tree. A GameObject owns a component list whose first
    /// entry is its Transform, Transforms link parents and children, and == treats destroyed
    /// objects as equal to null.
    /// </summary>
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        internal virtual bool dead { get { return destroyed; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.dead;
            bool bNull = (object)b == null || b.dead;
            return aNull || bNull ? aNull && bNull : (object)a == (object)b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return id;
        }

        /// <summary>
        /// Destroys at once and casts to GameObject, so a component argument throws. Unity defers
        /// destruction to the end of the frame and, given a component, removes just that component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).destroy();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.clone(original);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal List<Component> components = new List<Component>();
        public Transform transform;

        /// <summary>
        /// The types given are only checked for RectTransform; unlike Unity, none of them are added
        /// as components.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && ((object)transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Engine.sync(this);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            attach(c);
            Engine.sync(this);
            return c;
        }

        internal void attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            Engine.register(c);
        }

        public void SendMessage(string methodName)
        {
            Engine.send(this, methodName, Engine.none, true);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.send(this, methodName, value, true);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        internal void destroy()
        {
            if (destroyed)
                return;
            markDestroyed(transform);
            Engine.sync(this);
            transform.parent = null;
            Engine.objects.RemoveAll(o => o.destroyed);
        }

        static void markDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (Transform child in t.children)
                markDestroyed(child);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        internal override bool dead { get { return owner.destroyed; } }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        public void SendMessage(string methodName)
        {
            owner.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            owner.SendMessage(methodName, value);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledNow, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.start(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.stop(this);
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        /// <summary>
        /// Adds parent positions only; unlike Unity, parent rotation and scale do not affect the
        /// world position.
        /// </summary>
        public Vector3 position
        {
            get { return (object)parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = (object)parentT == null ? value : value - parentT.position; }
        }

        public Vector3 lossyScale
        {
            get { return (object)parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }

        public Transform parent
        {
            get { return parentT; }
            set
            {
                if ((object)parentT != null)
                    parentT.children.Remove(this);
                parentT = value;
                if ((object)value != null)
                    value.children.Add(this);
            }
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles += eulers;
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if ((object)t == null)
                    return null;
            }
            return t;
        }

        public int GetSiblingIndex()
        {
            return (object)parentT == null ? 0 : parentT.children.IndexOf(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class WaitForFixedUpdate
    {
    }
}
