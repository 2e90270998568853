/*
 * Removes each child particle system once it has finished. When destroyWhenEmpty is set and none
 * is still alive, it removes this whole object, so an object with no particle systems goes on its
 * first frame.
 */
using UnityEngine;

public class DestroyParticles : MonoBehaviour
{
    ParticleSystem[] particles;
    [SerializeField]
    bool destroyWhenEmpty = true;

    void Awake()
    {
        particles = GetComponentsInChildren<ParticleSystem>();
    }

    void Update()
    {
        bool areAllEmpty = true;
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                // Destroyed entries test false, so they are skipped on later frames.
                if (particles[i])
                {
                    if (!particles[i].IsAlive())
                    {
                        Destroy(particles[i].gameObject);
                    }
                    else
                    {
                        areAllEmpty = false;
                    }
                }
            }
        }
        if (destroyWhenEmpty && areAllEmpty) Destroy(gameObject);
    }
}
