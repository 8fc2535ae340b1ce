/*
 * Game-context component that references the GameObject used as the service indicator.
 */
using Entitas;
using UnityEngine;

[Game]
public class ServiceIndicatorVisualComponent : IComponent
{
    public GameObject Visual;
}
