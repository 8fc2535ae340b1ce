/*
 * Game-context component that stores a root Transform for the entity's scene objects.
 */
using Entitas;
using UnityEngine;

[Game]
public class RootTransformComponent : IComponent
{
    public Transform Transform;
}
