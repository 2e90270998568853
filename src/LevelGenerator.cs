using UnityEngine;

/// <summary>
/// Both callbacks are empty, so the component adds no behaviour.
/// </summary>
public class LevelGenerator : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    
    }
    
    // Update is called once per frame
    void Update ()
    {
    
    }
}
