using Entitas;
using Entitas.CodeGeneration.Attributes;


/// <summary>
/// Per-shot aim values: target, direction and velocity, swipe length, normalized speed and time to land.
/// </summary>
[Game]
public class AimComponent : IComponent
{
	public UnityEngine.Vector3 TargetPosition;
	public float SwipeLength;
	public float NormalizedSpeed;
	public UnityEngine.Vector3 AimDirection;
	public float TimeToLand;
	public UnityEngine.Vector3 StrokeVelocity;
	public UnityEngine.Vector3 OriginalTargetPosition;
}
