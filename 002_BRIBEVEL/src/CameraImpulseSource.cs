/*
 * Wraps a Cinemachine impulse source: each call overwrites its amplitude gain, which then
 * persists, and emits an impulse at a point.
 */
using UnityEngine;
using Cinemachine;

public class CameraImpulseSource : MonoBehaviour
{
    [SerializeField]
    private CinemachineImpulseSource _source;

    public void GenerateImpulseAt(float amplitudeGain, Vector3 strokePoint, Vector3 velocity)
    {
        _source.m_ImpulseDefinition.m_AmplitudeGain = amplitudeGain;
        _source.GenerateImpulseAt(strokePoint, velocity);
    }
}
