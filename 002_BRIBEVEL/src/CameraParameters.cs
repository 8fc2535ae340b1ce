/*
 * Editor asset holding two lerp speeds, one for following and one for looking, read-only at
 * runtime.
 */
using UnityEngine;

[CreateAssetMenu]
public class CameraParameters : ScriptableObject
{
    [SerializeField]
    private float _followLerpSpeed;

    [SerializeField]
    private float _lookLerpSpeed;

    public float FollowLerpSpeed { get { return _followLerpSpeed; } }
    public float LookLerpSpeed { get { return _lookLerpSpeed; } }
}
