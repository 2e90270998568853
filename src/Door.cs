/*
 * Slides a two-part door by playing two position tweens forward to open and in reverse to close.
 * While the player is within interact distance it claims PlayerController.Interactable, so the
 * player's Fire1 handling can toggle OpenState.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    [SerializeField]
    private TweenPosition m_SlideDoor1Tween, m_SlideDoor2Tween;
    private float m_distance;
    private bool m_Open;

	// Update is called once per frame
	void Update ()
    {
        m_distance = Vector3.Distance(transform.position, PlayerController.Instance.transform.position);
        if (m_distance <= PlayerController.InteractDistance)
        {
            // The claim is renewed every frame in range and released only if this door still holds
            // it, so another object's claim survives.
            PlayerController.Interactable = gameObject;
        }
        else if (PlayerController.Interactable == gameObject)
        {
            PlayerController.Interactable = null;
        }
    }

    public bool OpenState
    {
        get { return m_Open; }
        set
        {
            if (value)
                Open();
            else
                Close();
            m_Open = value;
        }
    }

    [RuntimeButton]
    public void Open()
    {
        m_SlideDoor1Tween.Play();
        m_SlideDoor2Tween.Play();
        m_Open = true;
    }

    [RuntimeButton]
    public void Close()
    {
        m_SlideDoor1Tween.PlayReverse();
        m_SlideDoor2Tween.PlayReverse();
        m_Open = false;
    }

    private void OnDrawGizmosSelected()
    {
    }
}
