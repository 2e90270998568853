// Stand-in for the Unity engine: objects, game objects and components, only the members that src/ calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything in a scene. A destroyed object equals null and converts to false.
    /// </summary>
    public class Object
    {
        private static readonly List<Object> s_Pending = new List<Object>();
        internal bool m_Destroyed;

        public string name;

        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return a || b ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object obj && this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            s_Pending.Add(obj);
        }

        internal static void DestroyPending()
        {
            foreach (Object obj in s_Pending.ToArray())
            {
                if (obj is Component component)
                {
                    component.gameObject.m_Components.Remove(component);
                }
                obj.DestroyNow();
            }
            s_Pending.Clear();
        }

        internal virtual void DestroyNow()
        {
            m_Destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The live components of type T on the scene's active objects, in the order they were added.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.s_Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<T>()).Where(c => c).ToArray();
        }
    }

    /// <summary>
    /// A named object in the scene that holds components, a Transform first.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private bool m_Active = true;

        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.s_Objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_Active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            m_Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return m_Components.OfType<T>().FirstOrDefault();
        }

        internal override void DestroyNow()
        {
            base.DestroyNow();
            Engine.s_Objects.Remove(this);
            foreach (Component component in m_Components)
            {
                component.DestroyNow();
            }
            foreach (Transform child in transform.m_Children)
            {
                child.gameObject.DestroyNow();
            }
        }
    }
}
