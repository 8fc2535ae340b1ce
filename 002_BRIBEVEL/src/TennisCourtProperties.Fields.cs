using UnityEngine;

public partial class TennisCourtProperties
{
    /// <summary>
    /// Private but serialized, so Unity sets these in the Inspector and saves them; renaming a
    /// field loses its saved value.
    /// </summary>
    [SerializeField]
    private Vector3                 _positiveTPosition;

    [SerializeField]
    private Vector3                 _negativeTPosition;

    [SerializeField]
    private Vector3                 _positiveDeuceServePosition;

    [SerializeField]
    private Vector3                 _positiveAdServePosition;

    [SerializeField]
    private Vector3                 _negativeDeuceServePosition;

    [SerializeField]
    private Vector3                 _negativeAdServePosition;

    [SerializeField]
    private Vector3                 _positiveDeuceReceivePosition;

    [SerializeField]
    private Vector3                 _positiveAdReceivePosition;

    [SerializeField]
    private Vector3                 _negativeDeuceReceivePosition;

    [SerializeField]
    private Vector3                 _negativeAdReceivePosition;

    [SerializeField]
    private Vector3                 _netDeuceHeight;

    [SerializeField]
    private Vector3                 _netAdHeight;

    [SerializeField]
    private Vector3                 _netCenterHeight;
}
