using UnityEngine;

public class Rotation : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_Speed;
	
	// Update is called once per frame
	void Update ()
    {
        // Degrees per frame, not per second, so the spin rate follows the frame rate.
        transform.Rotate(m_Speed);
    }
}
