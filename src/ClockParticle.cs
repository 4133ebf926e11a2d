/*
 * Replays this object's particle systems at random intervals. Start deactivates the whole object
 * when NeedLevel exceeds the current performance level. Otherwise it collects the systems and
 * schedules PlayParticle after startTime, and PlayParticle then reschedules itself.
 */
using UnityEngine;

public class ClockParticle : MonoBehaviour
{
    public float minTimePeriod = 15f;

    public float maxTimePeriod = 20f;

    public float startTime;

    private ParticleSystem[] particleSystems;

    public PerformanceManager.PerformanceLevel NeedLevel = PerformanceManager.PerformanceLevel.Medium;

    public bool IsNeedChild;

    private void Start()
    {
        if (NeedLevel > Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel())
        {
            gameObject.SetActiveRecursively(false);
            return;
        }
        if (IsNeedChild)
        {
            particleSystems = GetComponentsInChildren<ParticleSystem>();
        }
        else
        {
            particleSystems = new ParticleSystem[1];
            // Without IsNeedChild, only the particle system on this object itself is used.
            particleSystems[0] = particleSystem;
        }
        Invoke("PlayParticle", startTime);
    }

    private void PlayParticle()
    {
        if (particleSystems != null)
        {
            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystems[i].Play(true);
            }
        }
        // Random.Range on floats picks the next delay in [minTimePeriod, maxTimePeriod], 15 to 20
        // s by default.
        float time = Random.Range(minTimePeriod, maxTimePeriod);
        Invoke("PlayParticle", time);
    }

    private void OnDisable()
    {
        // Stops the repeating Invoke chain. Start does not run again on re-enable, so the chain
        // stays stopped.
        CancelInvoke();
    }
}
