/*
 * Caches the object's ParticleSystem in Awake; PlayHit stops then replays it so each hit restarts
 * the effect, and SetSplashPosition moves the object.
 */
using UnityEngine;

public class BallHitSplashVisual : MonoBehaviour {

    private ParticleSystem hitParticles;

    public void Awake()
    {
        hitParticles = GetComponent<ParticleSystem>();
    }

    public void PlayHit()
    {
        hitParticles.Stop();
        hitParticles.Play();
    }

    public void SetSplashPosition(Vector3 position)
    {
        gameObject.transform.position = position;
    }
}
