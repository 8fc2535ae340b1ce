/*
 * Game-context component that holds a single float NormalizedSpeed value.
 */
using Entitas;

[Game]
public class PracticeStrokeComponent : IComponent
{
    public float NormalizedSpeed;
}
