using UnityEngine;

/// <summary>
/// Gives a script a static Instance: the first T in the scene, looked up on first access and
/// cached until it is destroyed.
/// </summary>
public class SingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (!m_Instance)
            {
                m_Instance = FindObjectOfType<T>();
            }
            return m_Instance;
        }
    }
}
