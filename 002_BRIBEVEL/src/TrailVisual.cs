/*
 * Shows and hides a group of particle systems and trail renderers on one object, and can stop and
 * clear them without hiding it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrailVisual : MonoBehaviour
{
    [SerializeField]
    List<ParticleSystem> _particles;

    [SerializeField]
    List<TrailRenderer> _trailRenderers;

    void Awake()
    {
        // Lists left unassigned become empty, so the loops below simply do nothing.
        _particles = _particles ?? new List<ParticleSystem>();
        _trailRenderers = _trailRenderers ?? new List<TrailRenderer>();
    }

    public void ShowTrail()
    {
        // Particles start after the object is activated: an inactive object's particles do not play.
        gameObject.SetActive(true);
        PlayParticles();
    }

    public void HideTrail()
    {
        // Particles are not stopped here; ClearTrail is the call that stops and wipes them.
        gameObject.SetActive(false);
    }

    public void ClearTrail()
    {
        StopParticles();
        ClearTrailRenderers();
    }

    void PlayParticles()
    {
        for (int i = 0; i < _particles.Count; i++)
            _particles[i].Play();
    }

    void StopParticles()
    {
        for (int i = 0; i < _particles.Count; i++)
            _particles[i].Stop();
    }

    void ClearTrailRenderers()
    {
        for (int i = 0; i < _trailRenderers.Count; i++)
            _trailRenderers[i].Clear();
    }
}
