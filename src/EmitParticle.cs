/*
 * Ties a legacy ParticleEmitter to the object's active state. Enabling clears leftover particles
 * and starts emission, and disabling stops it. Objects without an emitter are left alone.
 */
using UnityEngine;

public class EmitParticle : MonoBehaviour
{
    private ParticleEmitter particleEmitter1;

    private void Awake()
    {
        particleEmitter1 = GetComponent<ParticleEmitter>();
    }

    private void OnEnable()
    {
        if (particleEmitter1 != null)
        {
            particleEmitter1.ClearParticles();
            particleEmitter1.emit = true;
            particleEmitter1.enabled = true;
        }
    }

    private void OnDisable()
    {
        if (particleEmitter1 != null)
        {
            particleEmitter1.emit = false;
            particleEmitter1.enabled = false;
        }
    }
}
