/*
 * Drives a creature that wanders on a NavMesh, now and then heads for a nearby charging station,
 * and chases the player once within m_Radius. On reaching 1 unit it climbs on and takes a free
 * PlayerController grapple point. It drains player power until its random appetite is met, then
 * drops off and waits out a 10 s cooldown. Mobs share grapple slots through each point's mob
 * field.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Linq;

public class Mob : MonoBehaviour
{
    private NavMeshAgent m_Agent;
    private Animator m_Animator;
    private float m_DistanceFromPlayer;

    private float m_TargetTime;
    private float m_Timer;
    private Transform m_GrapplePoint;
    private float m_DesiredCharge;
    private float m_CooldownTimer;

    [SerializeField]
    private float m_Radius = 3f;
    [SerializeField]
    private float m_MinActionTime = 5f;
    [SerializeField]
    private float m_MaxActionTime = 15f;

    // Use this for initialization
    void Start ()
    {
        RestartTimer();
	}

    /// <summary>
    /// A disabled agent, as during feeding, is left untouched unless forceEnable turns it back on.
    /// </summary>
    private void SetDestination(Vector3 destination, bool forceEnable = false)
    {
        if (forceEnable) m_Agent.enabled = true;
        if (m_Agent.enabled) m_Agent.SetDestination(destination);
    }

    /// <summary>
    /// Picks the nearest unclaimed point within 100 units and claims it by writing this mob into
    /// it, so other mobs skip it. If none is found, m_GrapplePoint is null and the feeding branch
    /// drains nothing.
    /// </summary>
    private void GetClosestGrapplePoint()
    {
        float closestDist = 100f;
        int closest = -1;
        for (int i = 0; i < PlayerController.GrapplePoints.Length; i++)
        {
            if (PlayerController.GrapplePoints[i].mob != null) continue;
            float tDistance = Vector3.Distance(PlayerController.GrapplePoints[i].transform.position, transform.position);
            if (tDistance < closestDist)
            {
                closestDist = tDistance;
                closest = i;
            }
        }

        m_GrapplePoint = null;
        if (closest > -1)
        {
            m_GrapplePoint = PlayerController.GrapplePoints[closest].transform;
            PlayerController.GrapplePoints[closest].mob = this;
        }
    }

    public void ReleaseGrapple()
    {
        // Drops the mob 1.5 units ahead of the player, walks it 2 units further on, and frees
        // whichever slot names this mob.
        transform.position = m_GrapplePoint.position + PlayerController.Instance.transform.forward * 1.5f;
        m_Animator.SetBool("Feeding", false);
        m_Agent.enabled = true;
        SetDestination(transform.position + PlayerController.Instance.transform.forward * 2f);
        m_CooldownTimer = 10f;
        PlayerController.GrapplePoint grapplePoint = PlayerController.GrapplePoints.Where(p => p.mob == this).FirstOrDefault();
        if (grapplePoint != null)
        {
            grapplePoint.mob = null;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (!m_Agent) m_Agent = GetComponent<NavMeshAgent>();
        if (!m_Animator) m_Animator = GetComponent<Animator>();
        m_DistanceFromPlayer = Vector3.Distance(transform.position, PlayerController.Instance.transform.position);

        // Chasing and feeding happen only after the cooldown ends; until then the mob idles, even
        // right beside the player.
        if (m_CooldownTimer <= 0 && m_DistanceFromPlayer <= m_Radius)
        {
            if (m_DistanceFromPlayer <= 1f)
            {
                if (!m_Animator.GetBool("Feeding"))
                {
                    m_Animator.SetBool("Feeding", true);
                    m_Animator.SetTrigger("Climb");
                    m_Agent.isStopped = true;
                    m_Agent.ResetPath();
                    m_Agent.enabled = false;
                    GetClosestGrapplePoint();
                    // Random.Range with int arguments excludes the top value. With inner draws 3
                    // and 7 this is Range(5, 20), giving 5 to 19; at 2 per second, 19 takes 9.5 s
                    // to drain.
                    m_DesiredCharge = Random.Range(5, 10 + Random.Range(0, 20) + Random.Range(0, 20));
                }
                else if(m_GrapplePoint)
                {
                    transform.position = m_GrapplePoint.position;
                    transform.rotation = m_GrapplePoint.rotation;
                    PlayerController.CurrentPower -= Time.deltaTime * 2f;
                    m_DesiredCharge -= Time.deltaTime * 2f;
                    if (m_DesiredCharge <= 0)
                    {
                        ReleaseGrapple();
                    }

                }
            }
            else
            {
                SetDestination(PlayerController.Instance.transform.position);
            }
        }
        else
        {
            // The cooldown keeps falling below zero while idle; it is read only through the <= 0
            // test.
            m_CooldownTimer -= Time.deltaTime;
            m_Agent.enabled = true;
            m_Animator.SetBool("Feeding", false);
            if (m_Timer >= m_TargetTime)
            {
                RestartTimer();
                ChargingStation[] stations = FindObjectsOfType<ChargingStation>();
                float distance = -1;
                for (int i = 0; i < stations.Length; i++)
                {
                    if (stations[i])
                    {
                        distance = Vector3.Distance(transform.position, stations[i].transform.position);
                        if (distance <= m_Radius)
                        {
                            SetDestination(stations[i].transform.position, true);
                            break;
                        }
                    }
                }
                // distance stays -1 only when no station was measured, so the random destination
                // is used only then. If stations exist but none is within m_Radius, the
                // destination is left as it was.
                if (distance == -1)
                {
                    SetDestination(transform.position.RandomRange(m_Radius), true);
                }
            }
            else
            {
                m_Timer += Time.deltaTime;
            }
        }

        // Walking needs a speed above 0.25 and more than a quarter of the agent radius still to
        // go.
        m_Animator.SetBool("Walking", m_Agent.velocity.magnitude > 0.25f && m_Agent.remainingDistance > m_Agent.radius * 0.25f);
    }

    private void RestartTimer()
    {
        m_TargetTime = Random.Range(m_MinActionTime, m_MaxActionTime);
        m_Timer = 0f;
    }

    private void OnDrawGizmosSelected()
    {
    }
}
