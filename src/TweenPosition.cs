using UnityEngine;

/// <summary>
/// Slides its local position from m_From to m_To over m_Duration seconds on Play, and back on
/// PlayReverse. It stays where it is until first played.
/// </summary>
public class TweenPosition : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_From;
    [SerializeField]
    private Vector3 m_To;
    [SerializeField]
    private float m_Duration = 1f;
    private float m_Value;
    private float m_Direction;

    public void Play()
    {
        m_Direction = 1f;
    }

    public void PlayReverse()
    {
        m_Direction = -1f;
    }

    void Update()
    {
        if (m_Direction != 0f)
        {
            m_Value = Mathf.Clamp(m_Value + m_Direction * Time.deltaTime / m_Duration, 0f, 1f);
            transform.localPosition = Vector3.Lerp(m_From, m_To, m_Value);
        }
    }
}
