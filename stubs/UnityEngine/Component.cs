// Stand-in for the Unity engine: components and transforms, only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// This object's components of type T, then those of its children, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = gameObject.m_Components.OfType<T>().ToList();
            foreach (Transform child in transform.m_Children)
            {
                found.AddRange(child.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }
    }

    /// <summary>
    /// A component that can be switched off.
    /// </summary>
    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Switched(value);
                }
            }
        }

        internal virtual void Switched(bool on)
        {
        }
    }

    /// <summary>
    /// A script. The frame loop calls its Awake, Start, Update and LateUpdate.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
    }

    /// <summary>
    /// Position and rotation, local to the parent. Scale is left out.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Transform m_Parent;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Setting it keeps the local values, as a scene file's hierarchy does.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                m_Parent?.m_Children.Remove(this);
                m_Parent = value;
                m_Parent?.m_Children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * localPosition; }
            set { localPosition = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        /// <summary>
        /// Turns forward toward the point, keeping world up.
        /// </summary>
        public void LookAt(Vector3 point)
        {
            Vector3 direction = (point - position).normalized;
            rotation = Quaternion.Euler(-MathF.Asin(direction.y) * Mathf.Rad2Deg, MathF.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0f);
        }
    }
}
