/*
 * Starts the particle system with zero emission, then raises the rate by 10 per second while the
 * framerate stays at or above 90% of the quality chooser's minimum, which is 18 fps with the
 * default of 20.
 */
using UnityEngine;

using net.evtanex.FPSCounter;
using net.evtanex.Singleton;

public class ParticleAmountIncreaser : MonoBehaviour
{       
    void Start ()
    {
        this.particles = this.GetComponent<ParticleSystem>();
        this.particles.emissionRate = 0;
    }
	void Update ()
    {
        if (Singleton<FramerateCounter>.Instance.currentFrameRate >= 0.9 * Singleton<net.evtanex.AutoQualityChooser.AutoQualityChooser>.Instance.settings.minAcceptableFramerate)
        {
            this.particles.emissionRate += Time.deltaTime * 10;
        }
	}

    private ParticleSystem particles;
}
