using Entitas;

[Input]
public class TapComponent : IComponent
{
}
