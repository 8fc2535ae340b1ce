/*
 * Game-context component that stores a single float interpolation ratio.
 */
using Entitas;
using UnityEngine;

[Game]
public class InterpolationComponent : IComponent
{
    public float Ratio;
}
