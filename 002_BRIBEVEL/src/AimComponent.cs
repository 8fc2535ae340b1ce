using Entitas;
using Entitas.CodeGeneration.Attributes;


/// <summary>
/// Per-shot aim values: swipe length, normalized speed and time to land.
/// </summary>
[Game]
public class AimComponent : IComponent
{
	public float SwipeLength;
	public float NormalizedSpeed;
	public float TimeToLand;
}
