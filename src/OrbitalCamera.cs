using UnityEngine;

/// <summary>
/// Orbits the main camera around the Target point at distance. Right-drag rotates and the scroll
/// wheel zooms.
/// </summary>
public class OrbitalCamera : MonoBehaviour
{
    //Drag
    public float DragSpeed = 1f;

    //Camera variables
    public Transform target;
    public Vector3 Target = Vector3.zero;
    public float YAngle = 90f;  //horizontal
    public float XAngle = 30f; //vertical
    public float XAngleMax = 45;
    public float XAngleMin = 15;

    private Camera cam;

    //script specific variables
    public Vector3 desiredPosition;

    //////////////////////////////////
    //MOVEMENT VARIABLES
    public float ZoomDamp = 1f;    //zoom damp
    public float ZoomSpeed = 1;
    public float RotateSpeed = 1;
    public float RotateDamp = 1;
    public float MoveSpeed = 1;
    public float FollowSpeed = 1f;
    public float distance = 10;
    public float desiredYAngle;
    public float desiredXAngle;
    public float damping = 2;

    // Use this for initialization when object is instantiated.
    void Awake()
    {

        cam = Camera.main;
    }

    void Update()
    {

        //***************************************
        //perspective mode
        //***************************************
        //control distance ZOOM
        distance -= UserInput.AxisMovement.z * ZoomSpeed;
        //initiate rotation in perspective mode
        if (UserInput.RightMouseDown && !Input.GetKey(KeyCode.Space))
        {
            // UserInput zeroes AxisMovement unless a mouse button is held. Space is excluded
            // because it is the default camera flip key in PlayerController.
            desiredYAngle -= UserInput.AxisMovement.x * RotateSpeed;
            desiredXAngle += UserInput.AxisMovement.y * RotateSpeed;
        }

        // Desired pitch is kept within 20..160, or -340..-200 when negative.
        if (desiredXAngle < 0f)
        {
            desiredXAngle = Mathf.Clamp(desiredXAngle, -340f, -200f);
        }
        else
        {
            desiredXAngle = Mathf.Clamp(desiredXAngle, 20f, 160);
        }

        // Each frame closes deltaTime*RotateDamp of the shortest angular gap, about 1.7% at 60 fps
        // with a damp of 1.
        YAngle = Mathf.LerpAngle(YAngle, desiredYAngle, Time.deltaTime * RotateDamp);
        XAngle = Mathf.LerpAngle(XAngle, desiredXAngle, Time.deltaTime * RotateDamp);

        //clamp desired angle to min and max values for this mode
        XAngle = Mathf.Clamp(XAngle, XAngleMin, XAngleMax);
        // After the 15..45 default clamp, this sign check only matters if XAngleMin is set
        // negative.
        if (XAngle < 0)
        {
            XAngle = Mathf.Clamp(XAngle, -350, -190);
        }
        else
        {
            XAngle = Mathf.Clamp(XAngle, 10, 170);
        }
        //end Angle section

        //***************************************
        // Calculate the position
        calculateOrbitalPosition();

        //move camera to new position
        cam.transform.position = desiredPosition;
        //***************************************

        //******************
        // Look at the target
        cam.transform.LookAt(Target);
        //******************
    }

    /*////////////////////////////////////////
    /// Singleton
    ///////////////////////////////////////*/
    private static OrbitalCamera m_Instance;

    /// <summary>
    /// Looks up the first OrbitalCamera in the scene on first access and caches it.
    /// </summary>
    private static OrbitalCamera Instance
    {
        get
        {
            if (!m_Instance)
            {
                m_Instance = FindObjectOfType<OrbitalCamera>();
            }
            return m_Instance;
        }
    }

    // Set camera position in orbital
    void calculateOrbitalPosition()
    {
        //convert angles to Radians
        float Yrad = YAngle * Mathf.PI / 180;
        // XAngle is measured from straight up. At 30 degrees and a distance of 10, the camera sits
        // 8.66 above Target on a circle of radius 5.
        float Xrad = XAngle * Mathf.PI / 180;

        //calculate orbital position
        desiredPosition = Target;
        desiredPosition.x += Mathf.Cos(Yrad) * Mathf.Sin(Xrad) * distance;
        desiredPosition.y += Mathf.Cos(Xrad) * distance;
        desiredPosition.z += Mathf.Sin(Yrad) * Mathf.Sin(Xrad) * distance;
    }
}
