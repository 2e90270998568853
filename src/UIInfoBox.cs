/*
 * Gives static access to one prompt box through SingletonBase's Instance, so every member needs a
 * UIInfoBox in the scene with its fields set. Switching Showing off also switches off all four
 * icons, so each icon has to be shown again after every hide. Text is only held in a field and
 * read back by its getter.
 */
using UnityEngine;

/// <summary>
/// The prompt box with its text and icons. PlayerController hides it at the start of each frame,
/// which also hides every icon, then shows what applies.
/// </summary>
public class UIInfoBox : SingletonBase<UIInfoBox>
{
    [SerializeField]
    private GameObject m_Box;
    [SerializeField]
    private GameObject m_AttackIcons;
    [SerializeField]
    private GameObject m_ActivateIcon;
    [SerializeField]
    private GameObject m_ChargeIcon;
    [SerializeField]
    private GameObject m_DrainIcon;
    private string m_Text;

    public static bool Showing
    {
        get
        {
            // The box's own active flag, whatever its parents' state.
            return Instance.m_Box.activeSelf;
        }

        set
        {
            Instance.m_Box.SetActive(value);
            // Only hiding touches the icons; setting true leaves each icon as it was.
            if (!value)
            {
                Instance.m_AttackIcons.SetActive(false);
                Instance.m_ActivateIcon.SetActive(false);
                Instance.m_ChargeIcon.SetActive(false);
                Instance.m_DrainIcon.SetActive(false);
            }
        }
    }

    public static string Text
    {
        get
        {
            return Instance.m_Text;
        }

        set
        {
            Instance.m_Text = value;
        }
    }

    public static void ShowAttackIcons()
    {
        Instance.m_AttackIcons.SetActive(true);
    }

    public static void ShowActivateIcon()
    {
        Instance.m_ActivateIcon.SetActive(true);
    }

    public static void ShowChargeIcon()
    {
        Instance.m_ChargeIcon.SetActive(true);
    }

    public static void ShowDrainIcon()
    {
        Instance.m_DrainIcon.SetActive(true);
    }
}
