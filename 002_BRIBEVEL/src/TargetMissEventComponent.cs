using Entitas;

[Game]
public class TargetMissEventComponent : IComponent
{
}
