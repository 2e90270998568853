/*
 * Refills the player's power while the player stands near this station and holds activate. It
 * draws from a finite m_Capacity and shows one of three states: charging, empty or idle. It shares
 * state with PlayerController through its statics, claiming Interactable when in range and
 * clearing it only while it still holds it.
 */
using UnityEngine;

public class ChargingStation : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Indicator;
    [SerializeField]
    private GameObject m_EmptyIndicator;
    [SerializeField]
    private float m_Capacity = 100f;
    [SerializeField]
    private float m_ChargeRate = 1f;

    private void Update()
    {
        float distance = Vector3.Distance(PlayerController.Instance.transform.position, transform.position);
        
        // The range is 1.5 times the interact distance, wider than the door's range.
        if (distance <= PlayerController.InteractDistance * 1.5)
        {
            // Life support is added so the net gain equals m_ChargeRate. At rate 1, life support 1
            // and a 0.02 s frame, 0.04 is added here and 0.02 is drained in the player's
            // LateUpdate.
            float chargedAmount = Time.deltaTime * (m_ChargeRate + PlayerController.LifeSupportRate);
            PlayerController.Interactable = gameObject;
            // No charge is given if it would push power past MaxPower.
            if (PlayerController.Activating && PlayerController.CurrentPower + chargedAmount <= PlayerController.MaxPower)
            {
                if (m_Capacity >= chargedAmount)
                {
                    PlayerController.CurrentPower += chargedAmount;
                    m_EmptyIndicator.SetActive(false);
                    m_Indicator.SetActive(true);
                    m_Capacity -= chargedAmount;
                }
                else
                {
                    m_EmptyIndicator.SetActive(true);
                    m_Indicator.SetActive(false);
                }
            }
            else
            {
                m_EmptyIndicator.SetActive(false);
                m_Indicator.SetActive(false);
            }
        }
        else
        {
            if(PlayerController.Interactable == gameObject)
            {
                PlayerController.Interactable = null;
            }
            m_EmptyIndicator.SetActive(false);
            m_Indicator.SetActive(false);
        }
    }

	private void OnDrawGizmosSelected()
	{
	}
}
