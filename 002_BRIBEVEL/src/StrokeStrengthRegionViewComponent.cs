/*
 * Game-context component that holds the stroke strength region view.
 */
using Entitas;
using UnityEngine;

[Game]
public class StrokeStrengthRegionViewComponent : IComponent
{
    public StrokeStrengthRegionView View;
}
