using UnityEngine;

/// <summary>
/// Shows the game-over and win panels. The heart is hidden by PlayerController at game over.
/// </summary>
public class UIManager : SingletonBase<UIManager>
{
    [SerializeField]
    private GameObject m_GameOverPanel;
    [SerializeField]
    private GameObject m_WinGamePanel;
    public TweenPosition m_HeartTweener;

    public static void ShowGameOverPanel()
    {
        Instance.m_GameOverPanel.SetActive(true);
    }

    public static void ShowWinGamePanel()
    {
        Instance.m_WinGamePanel.SetActive(true);
    }
}
