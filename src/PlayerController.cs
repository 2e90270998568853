/*
 * Runs the player character as a scene-wide singleton whose static accessors the stations, doors
 * and mobs read and write. Each Update turns input in the chosen control mode into an offset from
 * the player's position and sends the NavMeshAgent there. It then syncs footstep audio and the
 * walking animation, fills the info box and handles door toggling. LateUpdate drains power by the
 * life support rate, and the CurrentPower setter clamps every change and ends the game when power
 * reaches zero.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerController : SingletonBase<PlayerController>
{
    /// <summary>
    /// Controller, which the tooltip omits, walks on the Vertical axis and turns on Horizontal. It
    /// holds activate on Fire1 and alternates kicks and strikes on Fire2 and Fire3.
    /// </summary>
    private enum eControlMode
    {
        Keys,
        Mouse,
        Click,
        Composite,
        Controller,
    }
    /// <summary>
    /// A slot on the player that a mob clings to. A non-null mob marks it taken, and any taken slot
    /// makes Attacked true.
    /// </summary>
    [System.Serializable]
    public class GrapplePoint
    {
        public Transform transform;
        public Mob mob;
    }
    // Held turning (keys, Horizontal axis) is m_TurnSpeed degrees per 1/60 s at any frame rate.
    private const float k_TurnFrameRate = 60f;
    /// <summary>
    /// MouseTurn uses this as degrees per unit of the Mouse X axis, without frame-time scaling.
    /// </summary>
    [SerializeField]
    private float m_TurnSpeed = 3f;
    [SerializeField]
    [Tooltip("Keys: WASD\nMouse: RMB = Forward, LMB = Back, Mouse X to turn\nClick: click on ground to move to point\nComposite: W/S forward/back, A/D strafe, RMB + Mouse X to turn")]
    private eControlMode m_ControlMode;
    [SerializeField]
    private LayerMask m_FloorLayer;
    [SerializeField]
    private LayerMask m_DoorsLayer;
    /// <summary>
    /// The length of the offset ahead of the player that is fed to the agent on each frame a
    /// forward input is held. The agent's own speed sets how fast the player walks.
    /// </summary>
    [SerializeField]
    private float m_WalkDistance = 1f;
    [SerializeField]
    private float m_StrafeDistance = 1f;
    [SerializeField]
    private float m_BackSpeedMod = 1f;
    [SerializeField]
    private float m_InteractDistance = 2f;
    [SerializeField]
    [ReadOnly("F2")]
    private float m_PowerPercentage;
    [SerializeField]
    private float m_PowerSpeed;
    [SerializeField]
    private GrapplePoint[] m_GrapplePoints;
    private Animator m_Animator;
    private NavMeshAgent m_Agent;
    private Ray m_Ray;
    private RaycastHit m_Hit;
    /// <summary>
    /// Doors and stations claim this on each frame they are in range and clear it only if they
    /// still hold it. With several in range, the last one to update holds it.
    /// </summary>
    public static GameObject Interactable = null;

    [SerializeField]
    private KeyCode m_CameraFlipKey = KeyCode.Space;
    [SerializeField]
    private float m_CameraFlipSpeed = 1f;
    [SerializeField]
    private AnimationCurve m_CameraFlipCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    /// <summary>
    /// Flip progress from 0 to 1; a value of 1 means no flip is running.
    /// </summary>
    private float m_CamFlipValue = 1f;

    private Camera m_MainCam;
    private bool m_CamLeft;
    /// <summary>
    /// The baseline local camera offset and angles, set by UpdateCameraValues; a flip mirrors their
    /// x position and y angle.
    /// </summary>
    private Vector3 m_CameraPosition;
    private Vector3 m_CameraRotation;
    /// <summary>
    /// Only Controller mode writes this, so in other modes Activating keeps its last value.
    /// </summary>
    private bool m_Activating;
    private AudioSource m_AudioSource;
    public static bool Attacked;

    //power
    [Header("~ Power Settings ~")]
    [SerializeField]
    private float m_MaxPower = 300f;
    [SerializeField]
    private float m_CurrentPower = 300f;
    [SerializeField]
    private float m_LifeSupportRate = 1f;
    public static GrapplePoint[] GrapplePoints
    {
        get { return Instance.m_GrapplePoints; }
    }

    public static float PowerSpeed
    {
        get { return Instance.m_PowerSpeed; }
    }

    public static float CurrentPower
    {
        get
        {
            return Instance.m_CurrentPower;
        }

        set
        {
            // Every write clamps to 0..MaxPower. At 2 power, subtracting 10 stores 0 and calls
            // GameOver, and this happens on each write that lands at 0.
            value = Mathf.Clamp(value, 0, MaxPower);
            Instance.m_CurrentPower = value;
            if(value == 0)
            {
                Instance.GameOver();
            }
        }
    }

    public static float InteractDistance
    {
        get
        {
            return Instance.m_InteractDistance;
        }
    }

    public static float MaxPower
    {
        get
        {
            return Instance.m_MaxPower;
        }
    }

    public static float PercentagePower
    {
        get
        {
            return CurrentPower / MaxPower;
        }
    }

    public static float LifeSupportRate
    {
        get
        {
            return Instance.m_LifeSupportRate;
        }
    }

    public static bool Activating
    {
        get
        {
            return Instance.m_Activating;
        }
    }

    void Awake()
    {
        m_Animator = GetComponentInChildren<Animator>();
        m_Agent = GetComponentInChildren<NavMeshAgent>();
        m_AudioSource = GetComponent<AudioSource>();
        m_MainCam = Camera.main;
        UpdateCameraValues();
    }

	/// <summary>
	/// Runs from LateUpdate, after all Update calls. At life support 1 and 300 power, the player
	/// lasts 300 s without charging.
	/// </summary>
	void CalculatePower()
    {
        CurrentPower -= m_LifeSupportRate * Time.deltaTime;
        m_PowerPercentage = PercentagePower * 100;
    }

    [RuntimeButton]
    private static void Charge(float amount)
    {
        CurrentPower += amount;
    }

    /// <summary>
    /// Stops the agent, animation and audio, then disables this component, which halts both Update
    /// and LateUpdate so power stops draining.
    /// </summary>
    void GameOver()
    {
        UIManager.ShowGameOverPanel();
        UIManager.Instance.m_HeartTweener.gameObject.SetActive(false);
        m_Agent.isStopped = true;
        m_Animator.SetBool("Walking", false);
        m_AudioSource.Stop();
        enabled = false;
    }

    /// <summary>
    /// Performs the same shutdown as GameOver but goes through Instance because it is static, and
    /// shows the win panel instead.
    /// </summary>
    public static void WinGame()
    {
        UIManager.ShowWinGamePanel();
        Instance.m_Agent.isStopped = true;
        Instance.m_Animator.SetBool("Walking", false);
        Instance.m_AudioSource.Stop();
        Instance.enabled = false;
    }

    void LateUpdate()
    {
        CalculatePower();
    }

    /// <summary>
    /// These flip after each press so kicks and strikes alternate sides; since they start true, the
    /// first of each is the right one.
    /// </summary>
    private bool lastKickLeft = true;
    private bool lastStrikeLeft = true;

    // Update is called once per frame
    void Update ()
    {
        Attacked = false;
        for (int i = 0; i < m_GrapplePoints.Length; i++)
        {
            if(m_GrapplePoints[i].mob != null)
            {
                Attacked = true;
            }
        }
        // Measured from the agent before input is read. Controller mode forces it true while
        // turning, so steps play when turning in place.
        bool walking = m_Agent.velocity.magnitude > 0.25f && m_Agent.remainingDistance > m_Agent.radius * 0.25f;
        // Unlocked every frame and relocked by MouseTurn, so the cursor stays locked only on
        // frames where turning is active.
        Cursor.lockState = CursorLockMode.None;
	    // Offsets add up: in Composite with W and D held and both distances 1, the destination
	    // lands about 1.41 units away on the diagonal.
	    Vector3 pos = Vector3.zero;
        switch (m_ControlMode)
        {
            case eControlMode.Click:

                if (Input.GetMouseButton(0))
                {
                    pos += ClickPosition();
                }

                break;

            case eControlMode.Keys:

                if (Input.GetKey(KeyCode.W))
                {
                    pos += WalkForward();
                }
                if (Input.GetKey(KeyCode.S))
                {
                    pos += WalkBackward();
                }
                if (Input.GetKey(KeyCode.D))
                {
                    TurnRight();
                }
                if (Input.GetKey(KeyCode.A))
                {
                    TurnLeft();
                }

                break;

            case eControlMode.Mouse:

                if (Input.GetMouseButton(0))
                {
                    pos += WalkForward();
                }
                if (Input.GetMouseButton(1))
                {
                    pos += WalkBackward();
                }
                // With both buttons held and m_BackSpeedMod at 1 the offsets cancel, so no new
                // destination is set and the player only turns.
                if(Input.GetMouseButton(0) || Input.GetMouseButton(1))
                {
                    MouseTurn();
                }

                break;

            case eControlMode.Composite:

                if (Input.GetKey(KeyCode.W))
                {
                    pos += WalkForward();
                }
                if (Input.GetKey(KeyCode.S))
                {
                    pos += WalkBackward();
                }
                if (Input.GetKey(KeyCode.D))
                {
                    pos += StrafeRight();
                }
                if (Input.GetKey(KeyCode.A))
                {
                    pos += StrafeLeft();
                }
                if (Input.GetMouseButton(1))
                {
                    MouseTurn();
                }

                break;

            case eControlMode.Controller:

                if(Input.GetAxis("Vertical") > 0.1f)
                {
                    pos += WalkForward();
                }
                if (Input.GetAxis("Vertical") < -0.1f)
                {
                    pos += WalkBackward();
                }
                if(Input.GetAxis("Horizontal") != 0)
                {
                    walking = true;
                }
                transform.Rotate(Vector3.up, Input.GetAxis("Horizontal") * m_TurnSpeed * k_TurnFrameRate * Time.deltaTime);
                m_Activating = Input.GetButton("Fire1");

                if (Input.GetButtonDown("Fire2"))
                {
                    m_Animator.SetTrigger(lastKickLeft ? "KickRight" : "KickLeft");
                    lastKickLeft = !lastKickLeft;
                }
                if (Input.GetButtonDown("Fire3"))
                {
                    m_Animator.SetTrigger(lastStrikeLeft ? "StrikeRight" : "StrikeLeft");
                    lastStrikeLeft = !lastStrikeLeft;
                }

                break;
        }

        CameraFlip();

        // A zero offset leaves the agent's current path alone, so a clicked destination is still
        // walked to after the button is released.
        if (pos != Vector3.zero)
        {
            SetDestination(transform.position + pos);
        }
        if(!walking && m_AudioSource.isPlaying)
        {
            m_AudioSource.Stop();
        }
        if (walking && !m_AudioSource.isPlaying)
        {
            m_AudioSource.Play();
        }
        m_Animator.SetBool("Walking", walking);

        InfoBoxLogic();

        DoorInteraction();
    }

    private Vector3 WalkForward()
    {
        return transform.forward * m_WalkDistance;
    }
    
    private Vector3 WalkBackward()
    {
        return transform.forward * -m_WalkDistance * m_BackSpeedMod;
    }

    private Vector3 StrafeLeft()
    {
        return transform.right *  -m_StrafeDistance;
    }


    private Vector3 StrafeRight()
    {
        return transform.right * m_StrafeDistance;
    }

    private void TurnLeft()
    {
        transform.Rotate(Vector3.up, -m_TurnSpeed * k_TurnFrameRate * Time.deltaTime);
    }

    private void TurnRight()
    {
        transform.Rotate(Vector3.up, m_TurnSpeed * k_TurnFrameRate * Time.deltaTime);
    }

    private void MouseTurn()
    {
        transform.Rotate(Vector3.up, Input.GetAxis("Mouse X") * m_TurnSpeed);
        Cursor.lockState = CursorLockMode.Locked;
    }

    /// <summary>
    /// Casts 100 units against the floor layer. The hit minus the player's position gives an offset
    /// that Update adds back, so the destination is the hit point; a miss returns zero and sets
    /// nothing.
    /// </summary>
    private Vector3 ClickPosition()
    {
        m_Ray = m_MainCam.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(m_Ray, out m_Hit, 100, m_FloorLayer))
        {
            return m_Hit.point - transform.position;
        }
        return Vector3.zero;
    }

    private void SetDestination(Vector3 target)
    {
        m_Agent.SetDestination(target);
    }


    void InfoBoxLogic()
    {
        // Hidden first each frame, then each matching case rewrites the text in order, so station
        // or door text replaces Attack.
        UIInfoBox.Showing = false;
        if (Attacked)
        {
            UIInfoBox.ShowAttackIcons();
            UIInfoBox.Text = "Attack";
            UIInfoBox.Showing = true;
        }
        if (!Interactable) return;
        ChargingStation station = Interactable.GetComponent<ChargingStation>();
        if (station)
        {
            UIInfoBox.ShowActivateIcon();
            UIInfoBox.ShowChargeIcon();
            UIInfoBox.Text = "Charge";
            UIInfoBox.Showing = true;
        }
        Door door = Interactable.GetComponent<Door>();
        if (door)
        {
            UIInfoBox.ShowActivateIcon();
            UIInfoBox.ShowDrainIcon();
            UIInfoBox.Text = door.OpenState ? "Close" : "Open";
            UIInfoBox.Showing = true;
        }
    }
    
    void DoorInteraction()
    {
        if (!Interactable) return;
        Door door = Interactable.GetComponent<Door>();
        // A Fire1 press with at least 10 power toggles the door and takes 10. At exactly 10 the
        // toggle happens, then the setter reaches 0 and ends the game.
        if (door && Input.GetButtonDown("Fire1") && CurrentPower >= 10)
        {
            door.OpenState = !door.OpenState;
            CurrentPower -= 10;
        }
    }

    /// <summary>
    /// Pressing and releasing the key each start a flip, so holding it keeps the camera on the far
    /// side. A flip lerps the baseline x position and y angle from one mirrored side to the other.
    /// With x 2 and angle 10, it goes from 2 to -2 and from 10 to -10 when m_CamLeft is set.
    /// </summary>
    void CameraFlip()
    {
        // While m_CamFlipValue is below 1 a flip is animating; a press or release then turns it
        // back from where it is. A flip lasts 1/m_CameraFlipSpeed seconds.
        if (m_CamFlipValue < 1f)
        {
            if (Input.GetKeyDown(m_CameraFlipKey) || Input.GetKeyUp(m_CameraFlipKey))
            {
                m_CamLeft = !m_CamLeft;
                // Reversing mid-flip maps progress 0.3 to 0.7 with the ends swapped; with the
                // default symmetric ease curve, this keeps the camera where it is.
                m_CamFlipValue = 1f - m_CamFlipValue;
            }
            m_CamFlipValue += Time.deltaTime * m_CameraFlipSpeed;
            Vector3 pos = new Vector3(Mathf.LerpUnclamped(m_CamLeft ? m_CameraPosition.x : -m_CameraPosition.x, m_CamLeft ? -m_CameraPosition.x : m_CameraPosition.x, m_CameraFlipCurve.Evaluate(m_CamFlipValue)), m_MainCam.transform.localPosition.y, m_MainCam.transform.localPosition.z);
            Vector3 rot = new Vector3(m_MainCam.transform.localEulerAngles.x, Mathf.LerpUnclamped(m_CamLeft ? m_CameraRotation.y : -m_CameraRotation.y, m_CamLeft ? -m_CameraRotation.y : m_CameraRotation.y, m_CameraFlipCurve.Evaluate(m_CamFlipValue)), m_MainCam.transform.localEulerAngles.z);
            m_MainCam.transform.localPosition = pos;
            m_MainCam.transform.localEulerAngles = rot;
        }
        else
        {
            if(Input.GetKeyDown(m_CameraFlipKey) || Input.GetKeyUp(m_CameraFlipKey))
            {
                m_CamLeft = !m_CamLeft;
                m_CamFlipValue = 0;
            }
        }
    }

    /// <summary>
    /// Called from Awake, so the camera's scene placement becomes the baseline that both sides
    /// mirror.
    /// </summary>
    [EditorButton]
    void UpdateCameraValues()
    {
        m_MainCam = Camera.main;
        m_CameraPosition = m_MainCam.transform.localPosition;
        m_CameraRotation = m_MainCam.transform.localEulerAngles;
    }
}
