/*
 * Game-context component that references the net's visual object.
 */
using Entitas;
using UnityEngine;

[Game]
public class NetVisualComponent : IComponent
{
    public NetVisual Visual;
}
