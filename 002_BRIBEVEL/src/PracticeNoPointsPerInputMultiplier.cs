/*
 * Game-context flag component that holds no fields at all.
 */
using Entitas;

[Game]
public class PracticeNoPointsPerInputMultiplier : IComponent
{
}
