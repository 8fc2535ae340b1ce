/*
 * Declares two Vector3 positions, initial and target, serialized for the Inspector.
 */
using UnityEngine;

public partial class GaussianErrorTest
{
    [SerializeField] Vector3 initialPosition;
    [SerializeField] Vector3 targetPosition;
}
