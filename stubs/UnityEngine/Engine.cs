// Stand-in for the Unity engine: the host's hooks, a new scene and the frame loop.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    /// <summary>
    /// What the host calls: NewScene before building one, Frame to run one frame.
    /// </summary>
    public static class Engine
    {
        private const BindingFlags k_Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();

        /// <summary>
        /// Destroys every object of the scene before and resets input, cursor, game time and frame time.
        /// </summary>
        public static void NewScene()
        {
            foreach (GameObject obj in s_Objects.ToArray())
            {
                obj.DestroyNow();
            }
            Input.Reset();
            Cursor.lockState = CursorLockMode.None;
            Time.time = 0f;
            Time.deltaTime = 1f / 60f;
        }

        /// <summary>
        /// Awake for new scripts, then Start, then Update, the agents' moves and LateUpdate;
        /// Destroy takes effect at the end.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (!script.m_Awoken)
                {
                    script.m_Awoken = true;
                    Call(script, "Awake");
                }
            }
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (script.enabled && !script.m_Started)
                {
                    script.m_Started = true;
                    Call(script, "Start");
                }
            }
            Call("Update");
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (agent.enabled)
                {
                    agent.Move(Time.deltaTime);
                }
            }
            Call("LateUpdate");
            Object.DestroyPending();
            Input.EndFrame();
            Time.time += Time.deltaTime;
        }

        private static void Call(string message)
        {
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (script && script.enabled && script.gameObject.activeInHierarchy)
                {
                    Call(script, message);
                }
            }
        }

        private static void Call(MonoBehaviour script, string message)
        {
            script.GetType().GetMethod(message, k_Flags, null, System.Type.EmptyTypes, null)?.Invoke(script, null);
        }
    }
}
