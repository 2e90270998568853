/*
 * Bobs an object between its start position plus m_Bounds and minus m_Bounds. Each leg eases along
 * m_Curve at a speed drawn at random for that leg.
 */
using UnityEngine;

public class FloatBob : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_Bounds;
    [SerializeField]
    private float m_MinSpeed, m_MaxSpeed;
    [SerializeField]
    private AnimationCurve m_Curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    private float m_Speed;

    private Vector3 m_TargetPos;
    private Vector3 m_StartPos;
    private Vector3 m_LastPos;
    private float m_Time;
    private bool m_Up;
    // Use this for initialization
    void Start ()
    {
        int seed = Mathf.RoundToInt(Time.realtimeSinceStartup * 10000f);
        // Drawn before reseeding, this gives a random starting phase, so the first frame can
        // already be partway along a leg.
        m_Time = Random.Range(0f, 1f);
        Random.InitState(seed);
        m_StartPos = transform.position;
        // Integer range 0..2: one time in three, the first leg runs from +m_Bounds to -m_Bounds.
        m_Up = Random.Range(0, 3) == 0;
        // Two calls leave m_LastPos at one end and m_TargetPos at the opposite end, so the first
        // leg spans the full travel.
        SetNewTarget();
        m_LastPos = m_TargetPos;
        SetNewTarget();
    }

    // Update is called once per frame
    void Update ()
    {
	    if(m_Time < 1f)
        {
            // A leg lasts 10 / m_Speed seconds; at speed 2 that is 5 s.
            m_Time += Time.deltaTime * m_Speed * 0.1f;
        }
        else
        {
            m_Time = 0;
            m_LastPos = transform.position;
            SetNewTarget();
        }
        transform.position = Vector3.Lerp(m_LastPos, m_TargetPos, m_Curve.Evaluate(m_Time));
    }

    private void SetNewTarget()
    {
        m_Speed = Random.Range(m_MinSpeed, m_MaxSpeed);
        m_TargetPos = m_StartPos + m_Bounds * (m_Up ? 1 : -1);
        m_Up = !m_Up;
    }
}
