// Stand-in for the Unity engine: curves, animator, audio, particles and the scripts' attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only the ease-in-out curve: a smooth step between two keys, clamped outside them.
    /// </summary>
    public class AnimationCurve
    {
        private float m_TimeStart;
        private float m_ValueStart;
        private float m_TimeEnd;
        private float m_ValueEnd;

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve { m_TimeStart = timeStart, m_ValueStart = valueStart, m_TimeEnd = timeEnd, m_ValueEnd = valueEnd };
        }

        public float Evaluate(float time)
        {
            float s = Mathf.Clamp((time - m_TimeStart) / (m_TimeEnd - m_TimeStart), 0f, 1f);
            return m_ValueStart + (m_ValueEnd - m_ValueStart) * s * s * (3f - 2f * s);
        }
    }

    /// <summary>
    /// Holds bool parameters and lists the triggers fired, for the host to show. No animation is
    /// played.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        public readonly List<string> firedTriggers = new List<string>();

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return m_Bools.TryGetValue(name, out bool value) && value;
        }

        public void SetTrigger(string name)
        {
            firedTriggers.Add(name);
        }
    }

    /// <summary>
    /// Only whether it plays; no sound is made.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Alive for duration seconds of game time from the scene's start; nothing is drawn.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;

        public bool IsAlive()
        {
            return Time.time < duration;
        }
    }

    /// <summary>
    /// Marks a private field that the scene sets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Base of the attributes that change how the inspector shows a field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    /// <summary>
    /// A heading above a field in the inspector.
    /// </summary>
    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// A field's tooltip in the inspector.
    /// </summary>
    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
