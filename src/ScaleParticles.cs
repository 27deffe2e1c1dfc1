/*
 * Scales a particle effect and its child particle systems uniformly by ScaleSize. Awake records
 * each system's start size into one flat list, plus its length and velocity scales when it has a
 * renderer. Start then multiplies those recorded values by ScaleSize, reading the list back in the
 * same order.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScaleParticles : MonoBehaviour
{
    /// <summary>
    /// The list holds one entry per system, or three when the system has a renderer. Start indexes
    /// it with a running counter, so it depends on finding the children in the same order as Awake.
    /// </summary>
    private List<float> initialSizes = new List<float>();
    public float ScaleSize = 1f;

    void Awake()
    {
        var particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var particleSystem in particleSystems)
        {
            initialSizes.Add(particleSystem.startSize);
            ParticleSystemRenderer renderer = particleSystem.GetComponent<ParticleSystemRenderer>();
            if (renderer)
            {
                initialSizes.Add(renderer.lengthScale);
                initialSizes.Add(renderer.velocityScale);
            }
        }
    }

    void Start()
    {
        gameObject.transform.localScale = new Vector3(ScaleSize, ScaleSize, ScaleSize);

        // For two systems, the first with a renderer and the second without, the list holds four
        // values and i ends at 4.
        int i = 0;
        var particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var particleSystem in particleSystems)
        {
            particleSystem.startSize = initialSizes[i++] * ScaleSize;
            ParticleSystemRenderer renderer = particleSystem.GetComponent<ParticleSystemRenderer>();
            if (renderer)
            {
                renderer.lengthScale = initialSizes[i++] * ScaleSize;
                renderer.velocityScale = initialSizes[i++] * ScaleSize;
            }
        }
    }
}
