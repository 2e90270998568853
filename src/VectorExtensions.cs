using UnityEngine;

/// <summary>
/// Vector3 helpers for the scripts.
/// </summary>
public static class VectorExtensions
{
    /// <summary>
    /// A random point on the horizontal plane within range of the position.
    /// </summary>
    public static Vector3 RandomRange(this Vector3 position, float range)
    {
        float angle = Random.Range(0f, 2f * Mathf.PI);
        float distance = Random.Range(0f, range);
        return position + new Vector3(Mathf.Cos(angle) * distance, 0f, Mathf.Sin(angle) * distance);
    }
}
