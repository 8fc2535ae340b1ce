/*
 * Links an owner id to a RandomPolarNetVisual; [EntityIndex] on OwnerId allows looking entities up
 * by owner. Each property reads or writes the member of the same name on Visual, and
 * SetToroidRadialDisplacement forwards its value. Visual must be set before any of these members
 * are used.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
public class RandomPolarNetVisualComponent : IComponent
{
    [EntityIndex]
    public int OwnerId;
    public RandomPolarNetVisual Visual;

    public bool Visible
    {
        get => Visual.Visible;
        set { Visual.Visible = value; }
    }

    public Vector3 TargetPosition
    {
        get => Visual.TargetPosition;
        set { Visual.TargetPosition = value; }
    }

    public Vector3 TargetDirection
    {
        get => Visual.TargetDirection;
        set { Visual.TargetDirection = value; }
    }

    public bool TargetPositionVisible
    {
        get => Visual.TargetPositionVisible;
        set { Visual.TargetPositionVisible = value; }
    }

    public bool NetVisible
    {
        get => Visual.NetVisible;
        set { Visual.NetVisible = value; }
    }

    public void SetToroidRadialDisplacement(float displacement) { Visual.SetToroidRadialDisplacement(displacement); }
}
